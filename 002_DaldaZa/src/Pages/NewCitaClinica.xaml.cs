/*
 * Code-behind for a XAML content page whose constructor only builds its markup-defined UI.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewCitaClinica : ContentPage
    {
        public NewCitaClinica()
        {
            // Loads the XAML; named elements are unset before this call.
            InitializeComponent();
        }
    }
}
