using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Themes
{
    /// <summary>
    /// App-wide colours and fonts, merged into the App resources so every page can reach them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
