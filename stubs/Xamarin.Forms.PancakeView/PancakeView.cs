// Stand-in for Xamarin.Forms.PancakeView: a ContentView with the corner radius the XAML sets.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
    }
}
