/*
 * Code-behind for a content view whose XAML layout is compiled at build time.
 */
namespace DaldaZa.View
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncapacidadViewTemplate : ContentView
    {
        public IncapacidadViewTemplate()
        {
            // Without this call, the children declared in the XAML are never created.
            this.InitializeComponent();
        }
    }
}
