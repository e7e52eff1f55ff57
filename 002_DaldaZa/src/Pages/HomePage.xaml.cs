/*
 * Code-behind for a tabbed page whose layout is declared in XAML compiled at build time.
 */
using DaldaZa.Views.ProfileUsers;
using DaldaZa.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : TabbedPage
    {
        public HomePage()
        {
            // Builds the children declared in XAML; they are not available before this call.
            InitializeComponent();
        }
    }
}
