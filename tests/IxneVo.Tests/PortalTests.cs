/*
 * Drives the portal through App.CustomSoapService and checks that each refusal returns "0" in
 * str1, with the portal's message in str2 where one is asserted. One student sign-in supplies a
 * token that works for GetUser and stops working after Logout.
 */
using IxneVo;
using IxneVo.Models;
using Xunit;

/// <summary>The portal's refusals, through the app's SOAP client.</summary>
public class PortalTests : AppTest
{
    [Fact]
    public async Task RefusalsComeBackWithTheirMessage()
    {
        Phone.Launch();
        var portal = App.CustomSoapService;

        var wrongPassword = await portal.Login(2, "asha", "wrong");
        Assert.Equal(("0", "Invalid user name or password"), (wrongPassword.str1, wrongPassword.str2));
        // A student is not found among the staff.
        Assert.Equal("0", (await portal.Login(1, "asha", "Student@123")).str1);

        // User type 2 is the student portal. A successful login returns "1", the token in str2 and
        // the user id in str3.
        var signedIn = await portal.Login(2, "asha", "Student@123");
        Assert.Equal(("1", "1001"), (signedIn.str1, signedIn.str3));
        Assert.Equal("1", (await portal.GetUser("1001", signedIn.str2)).str1);
        Assert.Equal("0", (await portal.GetUser("1001", "dead-token")).str1);
        Assert.Equal("0", (await portal.VerifyLogin(2, new CustomDataModel { str1 = "dead-token", str2 = "1001" })).str1);

        Assert.Equal("1", (await portal.Logout(2, "1001")).str1);
        Assert.Equal("0", (await portal.GetUserDataV2("2", "1001", signedIn.str2, "push")).str1);

        var unknown = await portal.VerifyUser("2", "nobody", "01/01/2000", "hash");
        Assert.Equal(("0", "No user with this user name and date of birth"), (unknown.str1, unknown.str2));
        // Staff id E21 paired with the student's user name is refused.
        Assert.Equal("0", (await portal.UpdatePassword("1", "E21", "asha", "hash")).str1);
    }
}
