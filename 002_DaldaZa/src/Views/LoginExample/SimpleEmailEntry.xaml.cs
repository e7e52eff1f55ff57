using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Views.LoginExample
{
    /// <summary>
    /// User field of the sign-in page; it binds Email of the page's LoginViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleEmailEntry : ContentView
    {
        public SimpleEmailEntry()
        {
            InitializeComponent();
        }
    }
}
