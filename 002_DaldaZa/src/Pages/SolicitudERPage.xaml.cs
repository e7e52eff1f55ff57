/*
 * Xamarin.Forms page whose whole visual tree comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudERPage : ContentPage
    {
        public SolicitudERPage()
        {
            // Builds the controls that the XAML declares.
            InitializeComponent();
        }
    }
}
