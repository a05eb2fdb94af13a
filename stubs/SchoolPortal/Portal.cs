// Stand-in for the school's portal server: answers the app's eight SOAP calls at the portal's
// path, on the settings and users in portal.json beside it. Tokens, push ids, codes and new
// passwords live in memory; each call and its outcome is written to the console.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

public class Portal
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Tempuri = "http://tempuri.org/";

    readonly PortalData data;
    readonly Dictionary<string, User> tokens = new();

    Portal(PortalData data) => this.data = data;

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var app = builder.Build();
        var portal = new Portal(JsonSerializer.Deserialize<PortalData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "portal.json"))));
        app.MapPost("/x9fuxcMOB", portal.Answer);
        return app;
    }

    async Task<IResult> Answer(HttpRequest request)
    {
        var call = (await XDocument.LoadAsync(request.Body, LoadOptions.None, default)).Descendants(Soap + "Body").Elements().First();
        string method = call.Name.LocalName;
        string[] result;
        lock (tokens)
            result = Handle(method, name => (string)call.Element(Tempuri + name) ?? "", call);
        var shown = call.Descendants().Where(e => !e.HasElements && !e.Name.LocalName.StartsWith("password"));
        Console.WriteLine($"{method}({string.Join(", ", shown.Select(e => e.Name.LocalName + "=" + e.Value))}): "
            + (result[0] == "1" ? "ok" : "refused, " + result[1]));
        var answer = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
            new XElement(Soap + "Body", new XElement(Tempuri + method + "Response", new XElement(Tempuri + method + "Result",
                result.Select((value, i) => new XElement(Tempuri + ("str" + (i + 1)), value))))));
        return Results.Text(answer.ToString(), "text/xml");
    }

    string[] Handle(string method, Func<string, string> arg, XElement call)
    {
        var users = arg("usertype") == "2" ? data.Students : data.Staff;
        User user;
        switch (method)
        {
            case "GetSetting":
                return Ok(data.Settings.SchoolName, data.Settings.AdminDomain, data.Settings.StudentDomain, data.Settings.LogoPath);
            case "Login":
                user = users.FirstOrDefault(u => u.Login == arg("login") && u.PasswordHash == Sha256(arg("password")));
                if (user == null)
                    return Refuse("Invalid user name or password");
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                tokens[token] = user;
                return Ok(Fields(user, token));
            case "VerifyLogin":
                var obj = call.Element(Tempuri + "obj");
                return Live((string)obj?.Element(Tempuri + "str1"), (string)obj?.Element(Tempuri + "str2")) == null
                    ? Refuse("Session expired") : Ok("Session verified");
            case "GetUser":
            case "GetUserDataV2":
                user = Live(arg("token"), arg("suid"));
                if (user == null)
                    return Refuse("Session expired");
                if (method == "GetUserDataV2")
                    user.PushId = arg("device");
                return Ok(Fields(user, arg("token")));
            case "Logout":
                foreach (var ended in tokens.Where(t => users.Contains(t.Value) && t.Value.Id == arg("suid")).ToList())
                    tokens.Remove(ended.Key);
                return Ok("Signed out");
            case "VerifyUser":
                user = users.FirstOrDefault(u => u.Login == arg("username") && u.DateOfBirth == arg("dob"));
                if (user == null)
                    return Refuse("No user with this user name and date of birth");
                user.Code = RandomNumberGenerator.GetInt32(10000, 100000).ToString();
                Console.WriteLine($"SMS to {user.Mobile}: <#> Your code to reset the portal password is {user.Code}. {arg("devicehash")}");
                return Ok(user.Id, user.Code);
            case "UpdatePassword":
                user = users.FirstOrDefault(u => u.Id == arg("userid") && u.Login == arg("username"));
                if (user == null)
                    return Refuse("Unknown user");
                user.PasswordHash = arg("passwordhash");
                return Ok("Password updated");
            default:
                return Refuse("Unknown call " + method);
        }
    }

    User Live(string token, string id) =>
        token != null && tokens.TryGetValue(token, out var user) && user.Id == id ? user : null;

    string[] Fields(User user, string token) => data.Students.Contains(user)
        ? new[] { token, user.Id, user.RegNo, user.EName, user.RoleId, user.FromYear, user.ToYear, user.FromYearAC, user.ToYearAC }
        : new[] { token, user.Id, user.EName, user.RoleId, user.TName, user.Position, user.FromYear, user.ToYear, user.FromYearAC, user.ToYearAC };

    static string[] Ok(params string[] fields) => fields.Prepend("1").ToArray();

    static string[] Refuse(string message) => new[] { "0", message };

    static string Sha256(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
}

public class PortalData
{
    public Settings Settings { get; set; }
    public List<User> Students { get; set; }
    public List<User> Staff { get; set; }
}

public class Settings
{
    public string SchoolName { get; set; }
    public string AdminDomain { get; set; }
    public string StudentDomain { get; set; }
    public string LogoPath { get; set; }
}

public class User
{
    public string Id { get; set; }
    public string Login { get; set; }
    public string PasswordHash { get; set; }
    public string DateOfBirth { get; set; }
    public string Mobile { get; set; }
    public string RegNo { get; set; }
    public string EName { get; set; }
    public string RoleId { get; set; }
    public string TName { get; set; }
    public string Position { get; set; }
    public string FromYear { get; set; }
    public string ToYear { get; set; }
    public string FromYearAC { get; set; }
    public string ToYearAC { get; set; }
    public string PushId { get; set; }
    public string Code { get; set; }
}
