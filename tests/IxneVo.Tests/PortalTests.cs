using IxneVo;
using IxneVo.Models;
using Xunit;

/// <summary>The portal's refusals, through the app's SOAP client.</summary>
public class PortalTests : AppTest
{
    [Fact]
    public void RefusalsComeBackWithTheirMessage()
    {
        Phone.Launch();
        var portal = App.CustomSoapService;

        var wrongPassword = portal.Login(2, "asha", "wrong").Result;
        Assert.Equal(("0", "Invalid user name or password"), (wrongPassword.str1, wrongPassword.str2));
        // A student is not found among the staff.
        Assert.Equal("0", portal.Login(1, "asha", "Student@123").Result.str1);

        var signedIn = portal.Login(2, "asha", "Student@123").Result;
        Assert.Equal(("1", "1001"), (signedIn.str1, signedIn.str3));
        Assert.Equal("1", portal.GetUser("1001", signedIn.str2).Result.str1);
        Assert.Equal("0", portal.GetUser("1001", "dead-token").Result.str1);
        Assert.Equal("0", portal.VerifyLogin(2, new CustomDataModel { str1 = "dead-token", str2 = "1001" }).Result.str1);

        Assert.Equal("1", portal.Logout(2, "1001").Result.str1);
        Assert.Equal("0", portal.GetUserDataV2("2", "1001", signedIn.str2, "push").Result.str1);

        var unknown = portal.VerifyUser("2", "nobody", "01/01/2000", "hash").Result;
        Assert.Equal(("0", "No user with this user name and date of birth"), (unknown.str1, unknown.str2));
        Assert.Equal("0", portal.UpdatePassword("1", "E21", "asha", "hash").Result.str1);
    }
}
