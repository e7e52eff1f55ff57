/*
 * Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorialSolicitudesPerm_Vac : ContentView
    {
        public HistorialSolicitudesPerm_Vac()
        {
            // Builds the controls declared in this view's XAML markup.
            InitializeComponent ();
        }
    }
}
