/*
 * Content page whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportarSalonesPage : ContentPage
    {
        public ReportarSalonesPage()
        {
            // Loads the XAML-defined controls; must run before they are used.
            InitializeComponent();
        }
    }
}
