/*
 * A tabbed page whose tabs and layout come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AportacionesZalvotiaPage : TabbedPage
    {
        public AportacionesZalvotiaPage()
        {
            // Loads the tabs declared in the XAML markup for this page.
            InitializeComponent();
        }
    }
}
