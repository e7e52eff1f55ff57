using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOpcionesPage : ContentPage
    {
        /// <summary>
        /// Binding context comes from the XAML Locator resource: the cards of Main.MenuOpcinesApp.
        /// </summary>
        public MenuOpcionesPage()
        {
            InitializeComponent();
        }
    }
}
