/*
 * Shows the password-reset page, fills its one-time code from "ReceivedOTP" messages while
 * visible, and removes every other page type from the navigation stack each time it appears.
 */
using System;
using System.Linq;
using IxneVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace IxneVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();
            // Every page instance shares this one view model, so entered values outlive the page.
            BindingContext = ForgotPasswordPageViewModel.Instance;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<string>(this, "ReceivedOTP", message => {
            string otp;
            // Split() breaks on whitespace; a tenth word "1234." becomes "1234", while shorter
            // messages throw and are ignored.
            var words = message.Split();
            try
            {
                otp = words[9];
                ForgotPasswordPageViewModel.Instance.OtpText = otp.Replace(".", string.Empty);
            }
            catch (Exception)
            { }
            });

            // Copied to a list because RemovePage changes the stack while the loop runs.
            var pages = Application.Current.MainPage.Navigation.NavigationStack.ToList();
            foreach (var page in pages)
            {
                if (page.GetType() != typeof(ForgotPasswordPage))
                {
                    Application.Current.MainPage.Navigation.RemovePage(page);
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // OnAppearing subscribes again, so each appearance holds one subscription.
            MessagingCenter.Unsubscribe<string>(this, "ReceivedOTP");
        }
    }
}
