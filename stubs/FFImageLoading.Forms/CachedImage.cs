// Stand-in for FFImageLoading.Forms: an image view with the properties the XAML sets.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Only stores Source here; unlike the library, nothing is loaded or cached.
    /// </summary>
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public int CacheDuration { get; set; }

        public int RetryCount { get; set; }

        public int RetryDelay { get; set; }

        public bool DownsampleToViewSize { get; set; }
    }
}
