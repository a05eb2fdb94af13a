// The phone: launches the app, prints its screen, and takes one command a line from standard input.
var phone = new Phone();
phone.Launch();
Console.WriteLine(phone.Screen());
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line.Trim());
    try
    {
        phone.Run(line.Trim());
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
    Console.WriteLine(phone.Screen());
}
