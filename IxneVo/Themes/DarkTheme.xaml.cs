/*
 * Resource dictionary whose entries come from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxneVo.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Loads the markup's resources into this dictionary; skipping this call leaves it
            // empty.
            InitializeComponent();
        }
    }
}
