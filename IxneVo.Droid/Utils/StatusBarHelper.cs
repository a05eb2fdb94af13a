/*
 * Android implementation of IStatusBar, registered with the Xamarin.Forms Dependency attribute so
 * shared code can resolve it through DependencyService. Every public method first fetches the
 * foreground activity's window through GetCurrentWindow, which prepares the window flags that bar
 * coloring needs, and then sets the status bar color, the navigation bar color and sometimes the
 * icon style. The methods marked Obsolete require API 23 and post their work to the main thread.
 * SetStatusBarColor requires only API 21.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using IxneVo.Droid.Utils;
using IxneVo.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Views.View;
using Color = Android.Graphics.Color;
using Window = Android.Views.Window;

[assembly: Dependency(typeof(StatusBarHelper))]
namespace IxneVo.Droid.Utils
{
    public class StatusBarHelper : IStatusBar
    {
        [Obsolete]
        public void ChangeStatusBarColorToWhite()
        {
            // Below API 23 the call does nothing, because LightStatusBar (dark status bar icons)
            // is only honored from that level.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var window = GetCurrentWindow();
                    // Assigning SystemUiVisibility replaces every earlier flag, so a LowProfile
                    // value set by HideStatusBar is cleared here.
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                    window.SetNavigationBarColor(Color.ParseColor("#ffffff"));
                    window.SetTitleColor(Color.Gray);
                    window.SetStatusBarColor(Color.ParseColor("#ffffff"));

                });
                return;
            }
        }

        [Obsolete]
        public void SetBarColor(Xamarin.Forms.Color color)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var droidColor = color.ToAndroid();
                    var window = GetCurrentWindow();
                    // Because LightStatusBar is set, the status bar icons are drawn dark whatever
                    // color is passed in.
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                    window.SetTitleColor(Color.White);
                    window.SetStatusBarColor(droidColor);
                    window.SetNavigationBarColor(droidColor);
                });
            }
        }

        [Obsolete]
        public void ChangeStatusBarColorToBlack()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var window = GetCurrentWindow();
                    // Visible is zero, so this clears LightStatusBar and the icons return to their
                    // light style.
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Visible;
                    window.SetNavigationBarColor(Color.Black);
                    window.SetTitleColor(Color.White);
                    window.SetStatusBarColor(Color.ParseColor("#212121"));
                });
                return;
            }
        }

        [Obsolete]
        public void HideStatusBar()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var window = GetCurrentWindow();

                    // LowProfile only dims the bar icons; the status bar itself stays on screen,
                    // painted black below.
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LowProfile;
                    window.SetTitleColor(Color.Black);
                    window.SetNavigationBarColor(Color.Black);
                    window.SetStatusBarColor(Color.Black);

                });
                return;
            }
        }
        public void SetStatusBarColor(Xamarin.Forms.Color color)
        {
            // API 21 is the minimum level for SetStatusBarColor, so this method runs on older
            // devices than the others.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // AddLuminosity(-0.1) darkens the color on Forms' 0 to 1 luminosity scale, so a
                // luminosity of 0.5 becomes 0.4.
                var droidColor = color.AddLuminosity(-0.1).ToAndroid();
                // Unlike the other methods this runs on the calling thread and adds LayoutNoLimits,
                // so content can extend under the bars.
                var window = GetCurrentWindow();
                window.AddFlags(WindowManagerFlags.LayoutNoLimits);
                window.SetStatusBarColor(droidColor);
                window.SetNavigationBarColor(droidColor);
            }
        }

        Window GetCurrentWindow()
        {
            var window = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Window;
            // TranslucentStatus overrides any status bar color, and DrawsSystemBarBackgrounds must
            // be set for the Set*BarColor calls to take effect. Repeating both on every call is
            // harmless.
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            return window;
        }
    }
}
