/*
 * Xamarin.Forms page whose content comes only from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AusenciasPage : ContentPage
    {
        public AusenciasPage()
        {
            // Builds the XAML-defined content; named elements stay unset before this call.
            InitializeComponent();
        }
    }
}
