/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackingViewTemplate : ContentView
    {
        public TrackingViewTemplate()
        {
            // Builds the XAML-defined children, so it runs before they are accessed.
            InitializeComponent();
        }
    }
}
