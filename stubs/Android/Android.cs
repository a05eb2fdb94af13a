// Stand-in for the parts of Mono.Android (and Google Play services' SMS retriever) that the
// Android head calls: activities, windows and their bars, colours, toasts, intents, receivers
// and the package manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        internal void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        /// <summary>The package that the app's AndroidManifest.xml names.</summary>
        public string PackageName =>
            XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute("package").Value;

        public PackageManager PackageManager { get; } = new PackageManager();

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) =>
            App.Host.RegisterReceiver(this, receiver, filter);
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class Intent
    {
        public Intent(string action) => Action = action;

        public string Action { get; }

        public Bundle Extras { get; } = new Bundle();
    }

    public class IntentFilter
    {
        readonly string action;

        public IntentFilter(string action) => this.action = action;

        public bool MatchAction(string action) => this.action == action;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Signatures = 64
    }

    public class PackageManager
    {
        /// <summary>The certificate that this device installs every app with, as a debug build is.</summary>
        static readonly Signature debugCertificate = new Signature(Encoding.ASCII.GetBytes("CN=Android Debug,O=Android,C=US"));

        /// <summary>
        /// Flags are ignored and any package name gets the same single signature, unlike Android,
        /// which throws NameNotFoundException for an unknown package and includes signatures only
        /// when asked.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { PackageName = packageName, Signatures = new[] { debugCertificate } };
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }

        public Signature[] Signatures { get; set; }
    }

    public class Signature
    {
        readonly byte[] certificate;

        public Signature(byte[] certificate) => this.certificate = certificate;

        public string ToCharsString() => string.Concat(certificate.Select(b => b.ToString("x2")));
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at Tiramisu in this stub, unlike Android, where it reports the device's API
            /// level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public class Bundle
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void PutString(string key, string value) => values[key] = value;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;
    }
}

namespace Android.Views
{
    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        LightStatusBar = 8192
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0
    }

    [Flags]
    public enum WindowManagerFlags : uint
    {
        LayoutNoLimits = 512,
        TranslucentStatus = 67108864,
        DrawsSystemBarBackgrounds = 2147483648
    }

    public class View
    {
        public StatusBarVisibility SystemUiVisibility { get; set; }
    }

    /// <summary>Keeps what is set on it, so that it can be read back.</summary>
    public class Window
    {
        public View DecorView { get; } = new View();

        public WindowManagerFlags Flags { get; private set; }

        public Graphics.Color StatusBarColor { get; private set; }

        public Graphics.Color NavigationBarColor { get; private set; }

        public Graphics.Color TitleColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Graphics.Color color) => StatusBarColor = color;

        public void SetNavigationBarColor(Graphics.Color color) => NavigationBarColor = color;

        public void SetTitleColor(Graphics.Color color) => TitleColor = color;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static Color Black => new Color(0, 0, 0);

        public static Color White => new Color(255, 255, 255);

        public static Color Gray => new Color(136, 136, 136);

        /// <summary>Parses #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string text)
        {
            var argb = Convert.ToUInt32(text.Substring(1), 16);
            if (text.Length == 7)
                argb |= 0xFF000000;
            return new Color((int)(argb >> 16 & 255), (int)(argb >> 8 & 255), (int)(argb & 255), (int)(argb >> 24));
        }

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty in this stub; Android updates the resource ids here.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text) => this.text = text;

        /// <summary>
        /// Context and duration are ignored, and Show only records the text for Host.Toasts, unlike
        /// Android, which displays it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => App.Host.Toasts.Add(text);
    }
}

namespace Android.Gms.Auth.Api.Phone
{
    public static class SmsRetriever
    {
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";

        public static SmsRetrieverClient GetClient(Context context) => new SmsRetrieverClient();
    }

    public class SmsRetrieverClient
    {
        /// <summary>The retriever hands on the next SMS that arrives, then stops.</summary>
        internal static bool Started { get; set; }

        /// <summary>
        /// Only sets a flag in this stub, unlike the Play services client, whose call returns a
        /// Task.
        /// </summary>
        public void StartSmsRetriever() => Started = true;
    }
}
