using IxneVo.Views;
using Xunit;

public class ForgotPasswordTests : AppTest
{
    string AskForCode(bool student, string login, string dateOfBirth)
    {
        LaunchAs(student);
        Run("tap Forgot password?");
        Run("type Login of the user " + login);
        Run("date " + dateOfBirth);
        return Run("tap Continue");
    }

    [Fact]
    public void TheCodeFromTheSmsOpensTheNewPasswordViewAndTheNewPasswordSignsIn()
    {
        string screen = AskForCode(false, "ravi", "02/11/1985");
        Assert.Contains("Please Enter the verification code", screen);
        // A staff request carries usertype=1, because the portal reads only 2 as a student.
        Assert.Contains("VerifyUser(usertype=1, username=ravi, dob=02/11/1985, devicehash=", PortalLog);
        // The SMS ends with the app's hash, as the SMS retriever needs.
        Assert.EndsWith(PortalLog.Split("devicehash=")[1].Split(')')[0], LastSms);

        screen = Run("sms " + LastSms);
        Assert.Contains("entry [New Password]", screen);

        Run("type New Password Fresh#2026");
        Run("type Confirm Password Fresh#2026");
        screen = Run("tap Continue");
        Assert.Contains("toast: Your password has been changed", screen);
        Assert.IsType<LoginPage>(Phone.CurrentPage);

        // This passes only if the app sent the lowercase SHA-256 hex of the new password, since
        // the portal stores passwordhash as given and Login compares it with the hash of the typed
        // password.
        SignIn(false, "ravi", "Fresh#2026");
        Assert.IsType<PrimaryPage>(Phone.CurrentPage);
    }

    [Fact]
    public void AWrongCodeAndDifferingPasswordsAreRefused()
    {
        AskForCode(true, "asha", "14/03/2009");
        // Word 9 of "<#> Your code to reset the portal password is 12345. hash" is "12345.", so
        // trimming the dot leaves the five-digit code.
        string code = LastSms.Split(' ')[9].TrimEnd('.');

        // Picks a code that can never match: 22222 when the real code happens to be 11111, and
        // 11111 otherwise.
        string screen = Run("pin " + (code == "11111" ? "22222" : "11111"));
        Assert.Contains("label: Invalid verification code", screen);

        Run("pin " + code);
        Run("type New Password one");
        Run("type Confirm Password two");
        screen = Run("tap Continue");
        Assert.Contains("toast: The passwords do not match", screen);
        Assert.Contains("entry [New Password]", screen);
        // The mismatch is caught in the app, so the portal never gets an UpdatePassword call.
        Assert.DoesNotContain("UpdatePassword", PortalLog);
    }

    [Fact]
    public void AnUnknownUserGetsThePortalsMessageAndBackReturnsToLogin()
    {
        string screen = AskForCode(true, "asha", "01/01/2001");
        Assert.Contains("toast: No user with this user name and date of birth", screen);
        Assert.Contains("entry [Login of the user]", screen);

        Run("tap Back");
        Assert.IsType<LoginPage>(Phone.CurrentPage);
    }
}
