/*
 * Login screen that, each time it appears, removes every non-login page from the navigation stack
 * so back navigation cannot return to earlier screens.
 */
using IxneVo.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace IxneVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            BindingContext = LoginPageViewModel.Instance;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The stack is copied with ToList first because RemovePage changes the live stack
            // during the loop.
            foreach (Page item in Application.Current.MainPage.Navigation.NavigationStack.ToList())
            {
                // Only exact LoginPage instances are kept, including any duplicates.
                if (item.GetType() != typeof(LoginPage))
                {
                    Application.Current.MainPage.Navigation.RemovePage(item);
                }
            }
        }
    }
}
