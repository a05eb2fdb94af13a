/*
 * Binds the page to a view model made from its navigation and a url, and on appearing removes
 * every non-NoInternetPage page from the main navigation stack.
 */
using System.Linq;
using IxneVo.ViewModels;

using Xamarin.Forms.Xaml;

namespace IxneVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoInternetPage : Xamarin.Forms.ContentPage
	{
		public NoInternetPage(string url)
		{
			InitializeComponent();

			BindingContext = new NoInternetViewModel(this.Navigation, url);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The loop enumerates a ToList copy, so removing pages inside it doesn't alter the
			// stack being looped over.
			foreach (var item in Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.ToList())
			{
				if (item.GetType() != typeof(NoInternetPage))
					Xamarin.Forms.Application.Current.MainPage.Navigation.RemovePage(item);
			}
		}
	}
}
