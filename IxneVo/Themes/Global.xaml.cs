/*
 * Resource dictionary whose entries are declared in its paired, compiled XAML markup.
 */
using Xamarin.Forms.Xaml;


using Xamarin.Forms;

namespace IxneVo.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Global : ResourceDictionary
    {
        public Global()
        {
            // Populates this dictionary from the markup; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
