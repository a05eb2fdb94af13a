/*
 * Starts the app on a loading page wrapped in navigation, subscribes to the "all" push topic and
 * keeps the stored push token current. On each token refresh, the new token is saved under "FcmId"
 * and the primary page view model is asked to update the user's token. Platform services are
 * resolved through DependencyService.
 */
using System;
using IxneVo.Interfaces;
using IxneVo.ViewModels;
using IxneVo.Views;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Preferences = Xamarin.Essentials.Preferences;

namespace IxneVo
{
    public partial class App : Application
    {
        static ICustomSoapService _customSoapService;
        /// <summary>
        /// Resolved on first access and cached in the field, so later reads reuse the same
        /// instance.
        /// </summary>
        public static ICustomSoapService CustomSoapService =>
            _customSoapService ?? (_customSoapService = DependencyService.Get<ICustomSoapService>());


        public static void ShowToast(string message) => DependencyService.Get<IToast>().Show(message);
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new LoadingPage());
            CrossFirebasePushNotification.Current.Subscribe("all");
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            if (Preferences.ContainsKey("FcmId"))
            {
                Preferences.Remove("FcmId");
            }
            Preferences.Set("FcmId", e.Token);
            // Called after the preference is written, so the new token is already stored.
            PrimaryPageViewModel.Instance.UpdateUserFCM();
        }
        protected override void OnStart()
        {
            // The cast expects the "AppColor" resource to hold a Color.
            DependencyService.Get<IStatusBar>()
                .SetBarColor((Color)App.Current.Resources["AppColor"]);
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
