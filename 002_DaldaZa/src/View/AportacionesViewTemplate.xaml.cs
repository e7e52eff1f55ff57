/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
namespace DaldaZa.View {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class AportacionesViewTemplate : ContentView {
        
        public AportacionesViewTemplate() {
            // Builds the elements declared in the XAML; named XAML elements stay null until this
            // runs.
            this.InitializeComponent();
        }
    }
}
