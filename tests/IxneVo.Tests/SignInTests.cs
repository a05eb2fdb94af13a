/*
 * Covers sign-in through the login page using the AppTest helpers. SignIn fills and submits the
 * form and returns the rendered screen text, Run sends a device event, and PortalLog records each
 * portal call with its outcome. A successful sign-in stores the session in Preferences, and later
 * launches and push-token changes reuse that stored token.
 */
using IxneVo.Views;
using Xamarin.Essentials;
using Xunit;

public class SignInTests : AppTest
{
    [Theory]
    [InlineData(true, "asha", "Student@123", "https://student.school.example/", "VerifyLogin(usertype=2, str1={0}, str2=1001")]
    [InlineData(false, "ravi", "Staff@123", "https://admin.school.example/", "VerifyLogin(usertype=1, str1={0}, str2=E21")]
    public void SignInOpensThePortalAndARelaunchReturnsToItWithTheSession(bool student, string login, string password, string site, string verified)
    {
        string screen = SignIn(student, login, password);

        string token = Preferences.Get("Token", "");
        Assert.IsType<PrimaryPage>(Phone.CurrentPage);
        // The portal page URL is the user type's site plus a fixed path, with the stored token as
        // the query value.
        Assert.Contains("web: " + site + "x9fuxcMOB?token=" + token, screen);
        Assert.Equal(student ? "Student" : "Employee", Preferences.Get("UserType", ""));
        Assert.Equal("2024", Preferences.Get("FromYear", ""));

        Phone.Launch();
        Assert.IsType<PrimaryPage>(Phone.CurrentPage);
        Assert.Single(Phone.CurrentPage.Navigation.NavigationStack);
        // verified is a format string whose {0} takes the token, so the relaunch must have checked
        // that same token and got ": ok".
        Assert.Contains(PortalLog.Split('\n'), line => line.StartsWith(string.Format(verified, token)) && line.TrimEnd().EndsWith(": ok"));
    }

    [Fact]
    public void AnEmptyFieldShakesAndSendsNothingAndAWrongPasswordShowsThePortalsMessage()
    {
        string screen = SignIn(true, "", "x");
        Assert.Contains("entry [User Name]:  (shook)", screen);
        screen = SignIn(true, "asha", "");
        Assert.Contains("entry [Password]:  (shook)", screen);
        // Neither empty-field attempt reached the portal.
        Assert.DoesNotContain("Login(", PortalLog);

        screen = SignIn(true, "asha", "wrong");
        Assert.Contains("toast: Invalid user name or password", screen);
        Assert.IsType<LoginPage>(Phone.CurrentPage);
    }

    [Fact]
    public void ANewPushTokenIsStoredAndReportedForTheSignedInUser()
    {
        SignIn(false, "ravi", "Staff@123");

        Run("token push-42");

        Assert.Equal("push-42", Preferences.Get("FcmId", ""));
        Assert.Contains($"GetUserDataV2(usertype=1, suid=E21, token={Preferences.Get("Token", "")}, device=push-42): ok", PortalLog);
    }
}
