/*
 * Tabbed page whose tabs and content come wholly from its compiled XAML.
 */
using GalaSoft.MvvmLight.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleEstadoCuentaPrestamos : TabbedPage
    {
        public DetalleEstadoCuentaPrestamos()
        {
            // Builds the tabs from the XAML; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
