/*
 * Code-behind for a Xamarin.Forms content page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOpcionesServicioPage : ContentPage
    {
        public MenuOpcionesServicioPage()
        {
            // Builds the XAML-declared elements, so any code that uses them must come after this
            // call.
            InitializeComponent();
        }
    }
}
