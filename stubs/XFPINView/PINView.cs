// Stand-in for XFPINView: a PIN entry whose PINValue binds two-way, with the properties the XAML sets.
using Xamarin.Forms;

namespace XFPINView
{
    public enum BoxTemplateType
    {
        Circle,
        Squere,
        RoundCorner
    }

    /// <summary>
    /// Draws no boxes and takes no keystrokes here, so PINValue changes only when it is set from
    /// code or through a binding.
    /// </summary>
    public class PINView : View
    {
        public static readonly BindableProperty PINValueProperty =
            BindableProperty.Create(nameof(PINValue), typeof(string), typeof(PINView), string.Empty, BindingMode.TwoWay);

        public string PINValue
        {
            get => (string)GetValue(PINValueProperty);
            set => SetValue(PINValueProperty, value);
        }

        public Color BoxBackgroundColor { get; set; }

        public BoxTemplateType BoxShape { get; set; }

        public double BoxSize { get; set; }

        public Color BoxBorderColor { get; set; }

        public int PINLength { get; set; }

        public bool IsPassword { get; set; }

        public bool AutoDismissKeyboard { get; set; }

        public Color Color { get; set; }
    }
}
