// Stand-in for Com.Airbnb.Xamarin.Forms.Lottie: an animation view with the properties the XAML sets.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum AnimationSource
    {
        AssetOrBundle,
        Url,
        Json,
        Stream,
        EmbeddedResource
    }

    public enum RepeatMode
    {
        Restart,
        Reverse
    }

    public class AnimationView : View
    {
        public AnimationSource AnimationSource { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; }

        public string Animation { get; set; }
    }
}
