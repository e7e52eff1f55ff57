/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewCitaViewTemplate : ContentView
    {
        public NewCitaViewTemplate()
        {
            // Builds the XAML-declared content; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
