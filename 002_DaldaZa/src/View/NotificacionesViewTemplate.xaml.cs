/*
 * A Xamarin.Forms content view whose layout is defined in its XAML, compiled at build time.
 */
namespace DaldaZa.View {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NotificacionesViewTemplate : global::Xamarin.Forms.ContentView {
        
        public NotificacionesViewTemplate() {
            // Builds the XAML-defined content; named elements stay null until this call.
            this.InitializeComponent();
        }
    }
}
