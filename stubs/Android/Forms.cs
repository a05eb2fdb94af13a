// Stand-in for Xamarin.Forms.Platform.Android and Plugin.CurrentActivity: a headless platform
// for Xamarin.Forms, with no renderers, that starts the app and tells its pages when they are shown.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
        }

        sealed class HeadlessSystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>Under this ticker every animation reaches its end in one signal.</summary>
        sealed class InstantTicker : Ticker
        {
            bool enabled;

            protected override void EnableTimer()
            {
                enabled = true;
                Host.Post(Tick);
            }

            protected override void DisableTimer() => enabled = false;

            void Tick()
            {
                if (!enabled)
                    return;
                SendSignals(int.MaxValue);
                Host.Post(Tick);
            }
        }

        sealed class HeadlessPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Host.IsMainThread;

            /// <summary>
            /// Always Light here, while Android follows the device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Host.Post(action);

            public Ticker CreateTicker() => new InstantTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every view measures zero by zero here, because no native view exists; on Android the
            /// renderer's native view is measured.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(0, 0));

            /// <summary>
            /// The cancellation token is ignored here, unlike Android's platform services, which
            /// pass it to the request.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                new HttpClient().GetStreamAsync(uri);

            /// <summary>
            /// Throws here, where Android returns the app's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Does nothing here, where Android opens the URI in another app.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
            }

            public void QuitApplication()
            {
            }

            /// <summary>Ticks with the clock; ticks that come while the main thread waits run when it is pumped.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Host.Post(() =>
                {
                    if (timer != null && !callback())
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }), null, interval, interval);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Page shown;

        /// <summary>Starts the app and, as the renderers do, tells a page when it is shown or hidden.</summary>
        protected void LoadApplication(Application application)
        {
            if (application.MainPage is NavigationPage navigation)
                navigation.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(NavigationPage.CurrentPage))
                        Host.Post(() => Show(navigation.CurrentPage));
                };
            shown = (application.MainPage as NavigationPage)?.CurrentPage ?? application.MainPage;
            application.SendStart();
            application.MainPage.SendAppearing();
        }

        void Show(Page page)
        {
            if (page == shown)
                return;
            shown?.SendDisappearing();
            shown = page;
            page.SendAppearing();
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            new global::Android.Graphics.Color(Channel(color.R), Channel(color.G), Channel(color.B), Channel(color.A));

        static int Channel(double value) => (int)Math.Round(value * 255);
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; private set; }

        /// <summary>
        /// Only stores the activity it is given, whereas the plugin also tracks later activities
        /// through lifecycle callbacks.
        /// </summary>
        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
