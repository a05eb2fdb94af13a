using System.Windows.Input;
using Xamarin.Forms;

namespace IxneVo.Behaviors
{
    /// <summary>
    /// Hands the view model, through the one-way-to-source Shake binding, a command that shakes the
    /// entry it is attached to.
    /// </summary>
    public class EntryShakeBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty ShakeProperty =
            BindableProperty.Create(nameof(Shake), typeof(ICommand), typeof(EntryShakeBehavior), null, BindingMode.OneWayToSource);

        public ICommand Shake
        {
            get => (ICommand)GetValue(ShakeProperty);
            set => SetValue(ShakeProperty, value);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            // Behaviors do not inherit the binding context, so they follow the entry's.
            BindingContext = entry.BindingContext;
            entry.BindingContextChanged += (sender, e) => BindingContext = entry.BindingContext;
            Shake = new Command(async () =>
            {
                await entry.TranslateTo(-15, 0, 50);
                await entry.TranslateTo(15, 0, 50);
                await entry.TranslateTo(0, 0, 50);
            });
        }
    }
}
