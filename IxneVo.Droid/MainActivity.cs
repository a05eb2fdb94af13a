/*
 * Starts the app as its launcher activity: OnCreate gives the current-activity plugin this
 * activity, which the Android services read, then initialises Xamarin.Forms and loads App.
 */
using Android.App;
using Android.OS;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;

namespace IxneVo.Droid
{
    [Activity(Label = "IxneVo", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
