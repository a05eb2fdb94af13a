using System.Windows.Input;
using IxneVo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace IxneVo.ViewModels
{
    public class NoInternetViewModel : BaseViewModel
    {
        readonly INavigation navigation;
        readonly string url;

        public NoInternetViewModel(INavigation navigation, string url)
        {
            this.navigation = navigation;
            this.url = url;
            RefreshViewCommand = new Command(Refresh);
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public ICommand RefreshViewCommand { get; }

        /// <summary>
        /// Back online, starts over through a new LoadingPage, or returns to the portal at url where
        /// one was given; still offline, the page stays.
        /// </summary>
        async void Refresh()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                if (string.IsNullOrEmpty(url))
                {
                    await navigation.PushAsync(new LoadingPage());
                }
                else
                {
                    PrimaryPageViewModel.Instance.CurrentUrl = url;
                    await navigation.PushAsync(new PrimaryPage());
                }
            }
            IsRefreshing = false;
        }
    }
}
