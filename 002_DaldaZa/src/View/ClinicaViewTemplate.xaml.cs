/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicaViewTemplate : ContentView
    {
        public ClinicaViewTemplate()
        {
            // Builds the XAML-defined controls before anything uses them.
            InitializeComponent();
        }
    }
}
