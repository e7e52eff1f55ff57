/*
 * A Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstadoCuenta : ContentPage {
        public EstadoCuenta() {
            // Builds the controls declared in XAML, so it must run before code uses them.
            InitializeComponent();
        }
    }
}
