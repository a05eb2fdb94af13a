using System.Text.RegularExpressions;
using IxneVo.ViewModels;
using Microsoft.AspNetCore.Builder;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh portal stand-in on a free loopback port, the app pointed at it with
/// IXNEVO_API, empty preferences and the network on; the portal's console is kept for reading.
/// </summary>
public abstract class AppTest : IDisposable
{
    readonly WebApplication portal;
    readonly StringWriter console = new StringWriter();
    protected readonly Phone Phone = new Phone();

    protected AppTest()
    {
        Console.SetOut(TextWriter.Synchronized(console));
        portal = Portal.Create(new[] { "--urls", "http://127.0.0.1:0" });
        portal.StartAsync().Wait();
        Environment.SetEnvironmentVariable("IXNEVO_API", portal.Urls.First());
        Preferences.Clear();
        Connectivity.NetworkAccess = NetworkAccess.Internet;
    }

    protected string PortalLog => console.ToString();

    protected string Run(string command)
    {
        Phone.Run(command);
        return Phone.Screen();
    }

    /// <summary>Launches the app and, on the login page, shows the student or the staff sign-in.</summary>
    protected void LaunchAs(bool student)
    {
        Phone.Launch();
        if (LoginPageViewModel.Instance.IsStudent != student)
            Run("tap Click here");
    }

    protected string SignIn(bool student, string login, string password)
    {
        LaunchAs(student);
        Run("type User Name " + login);
        Run("type Password " + password);
        return Run("tap Login");
    }

    protected string LastSms => Regex.Matches(PortalLog, @"SMS to \S+: (.*)").Last().Groups[1].Value.Trim();

    public void Dispose() => portal.StopAsync().Wait();
}
