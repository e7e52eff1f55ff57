/*
 * Tabbed page whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleEstadoCuenta : TabbedPage
    {
        public DetalleEstadoCuenta()
        {
            // Builds the XAML-declared content before the page is used.
            InitializeComponent();
        }
    }
}
