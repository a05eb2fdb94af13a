// The phone's part, for the example and the tests: launches MainActivity as Android would,
// reads what the screen shows, and types, taps and hands over SMS, push tokens and the network.
using System.ComponentModel;
using System.Globalization;
using Android.App;
using IxneVo.Droid;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;
using XFPINView;
using Application = Xamarin.Forms.Application;

public class Phone
{
    /// <summary>
    /// Set by each Launch; Screen reads the status bar colour from its window.
    /// </summary>
    public MainActivity Activity { get; private set; }

    /// <summary>
    /// MainPage must be a NavigationPage here, or the cast throws.
    /// </summary>
    public Page CurrentPage => ((NavigationPage)Application.Current.MainPage).CurrentPage;

    /// <summary>Opens the app as a new process would; the preferences stay.</summary>
    public void Launch()
    {
        CrossFirebasePushNotification.Reset();
        Activity = Host.Launch<MainActivity>();
    }

    public void Run(string command)
    {
        // The first word is the verb and the rest its argument: "type User name bob" gives verb
        // type and rest "User name bob".
        string verb = command.Split(' ')[0];
        string rest = command.Substring(verb.Length).Trim();
        // relaunch runs outside Host.Run and the shake watch, since it replaces the activity.
        if (verb == "relaunch")
        {
            Launch();
            return;
        }
        // The switch only builds the action, so an unknown verb throws before anything runs; each
        // action acts on the first visible control of its kind.
        Action action = verb switch
        {
            "type" => () => Type(rest),
            "tap" => () => Tap(rest),
            "date" => () => Shown<DatePicker>().First().Date = DateTime.ParseExact(rest, "dd/MM/yyyy", CultureInfo.InvariantCulture),
            "pin" => () => Shown<PINView>().First().PINValue = rest,
            "pull" => () => Shown<RefreshView>().First().IsRefreshing = true,
            "offline" => () => Connectivity.NetworkAccess = NetworkAccess.None,
            "online" => () => Connectivity.NetworkAccess = NetworkAccess.Internet,
            "sms" => () => Host.DeliverSms(rest),
            "token" => () => CrossFirebasePushNotification.Current.RefreshToken(rest),
            _ => throw new ArgumentException("unknown command: " + verb)
        };
        // Entries visible before the command are watched for TranslationX changes, which the shake
        // animation makes, and unhooked in finally even if the action throws; entries that appear
        // during the command are not watched.
        var entries = Shown<Entry>().ToList();
        PropertyChangedEventHandler shaking = (sender, e) =>
        {
            if (e.PropertyName == nameof(VisualElement.TranslationX) && !Shaken.Contains(sender))
                Shaken.Add((Entry)sender);
        };
        entries.ForEach(entry => entry.PropertyChanged += shaking);
        try
        {
            Host.Run(action);
        }
        finally
        {
            entries.ForEach(entry => entry.PropertyChanged -= shaking);
        }
    }

    /// <summary>The entries that shook during the last command.</summary>
    public List<Entry> Shaken { get; } = new List<Entry>();

    void Type(string rest)
    {
        // An entry matches when the text is its placeholder alone or its placeholder and a space:
        // "User name bob" sets "bob" on the entry with placeholder "User name", "User name" alone
        // sets "", and the first match in tree order wins.
        var entry = Shown<Entry>().First(e => rest == e.Placeholder || rest.StartsWith(e.Placeholder + " "));
        entry.Text = rest.Substring(entry.Placeholder.Length).TrimStart();
    }

    void Tap(string text)
    {
        // Only a Button with exactly this text, or a Label with it and at least one gesture
        // recognizer, counts; buttons are clicked through IButtonController, labels get each
        // TapGestureRecognizer fired, and no match makes First throw.
        var view = Shown<View>().First(v => v is Button button && button.Text == text
            || v is Label label && label.Text == text && label.GestureRecognizers.Count > 0);
        if (view is Button tapped)
            ((IButtonController)tapped).SendClicked();
        else
            foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                gesture.SendTapped(view);
    }

    IEnumerable<T> Shown<T>() => Shown(CurrentPage).OfType<T>();

    static IEnumerable<Element> Shown(Element element)
    {
        // An invisible element hides its whole subtree, so controls in a hidden view are neither
        // listed nor found; order is depth first, parent before children.
        if (element is VisualElement visual && !visual.IsVisible)
            return Enumerable.Empty<Element>();
        return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Shown));
    }

    /// <summary>What the screen shows; toasts and shakes are shown once.</summary>
    public string Screen()
    {
        var lines = new List<string> { "page: " + CurrentPage.GetType().Name };
        foreach (var element in Shown(CurrentPage))
        {
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    lines.Add("label: " + label.Text);
                    break;
                case Entry entry:
                    // Password entries show one asterisk per character, so only the length shows.
                    string text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    lines.Add($"entry [{entry.Placeholder}]: {text}" + (Shaken.Contains(entry) ? " (shook)" : ""));
                    break;
                case Button button:
                    lines.Add("button: " + button.Text);
                    break;
                case DatePicker picker:
                    lines.Add("date: " + picker.Date.ToString(picker.Format, CultureInfo.InvariantCulture));
                    break;
                case PINView pin:
                    lines.Add("pin: " + pin.PINValue);
                    break;
                case WebView web:
                    lines.Add("web: " + (web.Source as UrlWebViewSource)?.Url);
                    break;
            }
        }
        lines.Add("status bar: " + Activity.Window.StatusBarColor);
        lines.AddRange(Host.Toasts.Select(toast => "toast: " + toast));
        Host.Toasts.Clear();
        Shaken.Clear();
        return string.Join(Environment.NewLine, lines);
    }
}
