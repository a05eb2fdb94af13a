/*
 * Checks what the app does from launch before any sign-in: the first page chosen by network state,
 * the window bar colours, the push topic subscription and the school settings saved to
 * Preferences. It also drives StatusBarHelper member by member against one shared window, so each
 * step's expected flags follow from the call before it. Finally it reads the merged light and dark
 * theme dictionaries.
 */
using Android.Graphics;
using IxneVo.Droid.Utils;
using IxneVo.Themes;
using IxneVo.ViewModels;
using IxneVo.Views;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xunit;
using WindowFlags = Android.Views.WindowManagerFlags;

public class StartTests : AppTest
{
    [Fact]
    public void LaunchWithoutSessionEndsOnLoginWithAppColouredBarsAndTheSchoolSettings()
    {
        Phone.Launch();

        Assert.IsType<LoginPage>(Phone.CurrentPage);
        Assert.Equal("#FFC91414", Phone.Activity.Window.StatusBarColor.ToString());
        Assert.Equal("#FFC91414", Phone.Activity.Window.NavigationBarColor.ToString());
        Assert.Contains("all", CrossFirebasePushNotification.Current.SubscribedTopics);
        Assert.Equal("Greenfield Public School", Preferences.Get("SchoolName", ""));
        Assert.Equal("school_logo.png", Preferences.Get("LogoPath", ""));
    }

    [Fact]
    public void OfflineLaunchShowsNoInternetUntilARefreshFindsTheNetwork()
    {
        // Network access is cut before launch, so the app must pick NoInternetPage first.
        Connectivity.NetworkAccess = NetworkAccess.None;
        Phone.Launch();
        Assert.IsType<NoInternetPage>(Phone.CurrentPage);

        Run("pull");
        Assert.IsType<NoInternetPage>(Phone.CurrentPage);
        // A refresh that finds no network leaves the page in place and turns IsRefreshing back
        // off.
        Assert.False(((NoInternetViewModel)Phone.CurrentPage.BindingContext).IsRefreshing);

        Run("online");
        Run("pull");
        Assert.IsType<LoginPage>(Phone.CurrentPage);
        // Going online replaces the offline page instead of pushing on top of it.
        Assert.Single(Phone.CurrentPage.Navigation.NavigationStack);
    }

    [Fact]
    public void EachStatusBarMemberChangesTheWindow()
    {
        Phone.Launch();
        var window = Phone.Activity.Window;
        var bar = new StatusBarHelper();

        Android.App.Host.Run(() => bar.SetStatusBarColor(Xamarin.Forms.Color.FromHsla(0, 0, 0.5)));
        // The test expects #666666 for a grey of lightness 0.5.
        Assert.Equal(Color.ParseColor("#666666").ToString(), window.StatusBarColor.ToString());
        // The colour shows only on a window that draws the bar backgrounds and is not translucent.
        Assert.True(window.Flags.HasFlag(WindowFlags.DrawsSystemBarBackgrounds | WindowFlags.LayoutNoLimits));
        Assert.False(window.Flags.HasFlag(WindowFlags.TranslucentStatus));

        Android.App.Host.Run(() => bar.ChangeStatusBarColorToWhite());
        Assert.Equal(("#FFFFFFFF", "#FFFFFFFF"), (window.StatusBarColor.ToString(), window.NavigationBarColor.ToString()));
        // 8192 is Android's light status bar flag, which asks for dark status icons on the white
        // bar.
        Assert.Equal(8192, (int)window.DecorView.SystemUiVisibility);
        Assert.False(window.Flags.HasFlag(WindowFlags.TranslucentStatus));
        Assert.True(window.Flags.HasFlag(WindowFlags.DrawsSystemBarBackgrounds));

        Android.App.Host.Run(() => bar.ChangeStatusBarColorToBlack());
        Assert.Equal(("#FF212121", "#FF000000"), (window.StatusBarColor.ToString(), window.NavigationBarColor.ToString()));
        // The black variant clears every system UI flag, including the light-bar flag set just
        // before.
        Assert.Equal(0, (int)window.DecorView.SystemUiVisibility);

        Android.App.Host.Run(() => bar.HideStatusBar());
        Assert.Equal(("#FF000000", "#FF000000"), (window.StatusBarColor.ToString(), window.NavigationBarColor.ToString()));
        // 1 is the low-profile flag, and both bars are set to black.
        Assert.Equal(1, (int)window.DecorView.SystemUiVisibility);

        Android.App.Host.Run(() => bar.SetBarColor(Xamarin.Forms.Color.FromHex("#336699")));
        Assert.Equal(("#FF336699", "#FF336699"), (window.StatusBarColor.ToString(), window.NavigationBarColor.ToString()));
        // SetBarColor paints both bars the same colour and sets the light status bar flag again.
        Assert.Equal(8192, (int)window.DecorView.SystemUiVisibility);
    }

    [Fact]
    public void BothThemesMergeGlobalAndTheLightOneHoldsAppColor()
    {
        Phone.Launch();
        var light = new LightTheme();
        var dark = new DarkTheme();

        Assert.Equal(Xamarin.Forms.Color.FromHex("#C91414"), light["AppColor"]);
        Assert.Equal(Xamarin.Forms.Color.Black, dark["PrimaryColor"]);
        foreach (var theme in new Xamarin.Forms.ResourceDictionary[] { light, dark })
        {
            Assert.True(theme.TryGetValue("LatoRegular", out var font));
            // LatoRegular comes from the merged global dictionary in both themes. Casting
            // OnPlatform<string> to string yields the value for the running platform.
            Assert.Equal("lato-regular.ttf#Lato Regular", (string)(Xamarin.Forms.OnPlatform<string>)font);
        }
    }
}
