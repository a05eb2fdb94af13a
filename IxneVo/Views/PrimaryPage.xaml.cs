/*
 * Shows the portal bound to the shared PrimaryPageViewModel and, each time it appears, removes
 * every page that is not a PrimaryPage from the navigation stack.
 */
using IxneVo.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxneVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrimaryPage : ContentPage
    {
        public PrimaryPage()
        {
            InitializeComponent();
            BindingContext = PrimaryPageViewModel.Instance;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // As on the other pages, back cannot return past the portal.
            foreach (Page item in Application.Current.MainPage.Navigation.NavigationStack.ToList())
            {
                // The stack was copied by ToList first, since RemovePage changes it during the
                // loop.
                if (item.GetType() != typeof(PrimaryPage))
                {
                    Application.Current.MainPage.Navigation.RemovePage(item);
                }
            }
        }
    }
}
