/*
 * Code-behind for a view laid out in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackingOCViewTemplate : ContentView
    {
        public TrackingOCViewTemplate()
        {
            // Without this call the view stays empty.
            InitializeComponent();
        }
    }
}
