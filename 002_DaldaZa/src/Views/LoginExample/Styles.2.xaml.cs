/*
 * Code-behind that fills a resource dictionary from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Views.LoginExample
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
