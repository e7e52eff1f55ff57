/*
 * A Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class fallasInternet : ContentPage
    {
        public fallasInternet()
        {
            // Builds the controls declared in XAML; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
