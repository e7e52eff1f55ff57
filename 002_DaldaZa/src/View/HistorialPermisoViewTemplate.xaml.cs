/*
 * Code-behind for a reusable Xamarin.Forms view built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorialPermisoViewTemplate : ContentView
    {
        public HistorialPermisoViewTemplate()
        {
            // Creates the XAML-declared children, which must exist before any use.
            InitializeComponent();
        }
    }
}
