/*
 * Code-behind for a XAML page whose constructor only loads the compiled markup.
 */
using GalaSoft.MvvmLight.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleTrackingCompra : ContentPage
    {
        public DetalleTrackingCompra()
        {
            // Creates the controls declared in the XAML, so they exist before first use.
            InitializeComponent();
        }
    }
}
