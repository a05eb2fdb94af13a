using Android.Widget;
using IxneVo.Droid.Utils;
using IxneVo.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ToastService))]
namespace IxneVo.Droid.Utils
{
    /// <summary>
    /// Android implementation of IToast, registered with Xamarin.Forms DependencyService.
    /// </summary>
    public class ToastService : IToast
    {
        public void Show(string message)
        {
            Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, message, ToastLength.Short).Show();
        }
    }
}
