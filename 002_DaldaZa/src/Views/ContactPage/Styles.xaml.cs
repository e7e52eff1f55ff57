/*
 * ResourceDictionary whose constructor loads the style resources declared in the paired XAML file,
 * which the attributes mark for build-time XAML compilation.
 */
using DaldaZa.Views;
using DaldaZa;

namespace DaldaZa.Views.ContactPage
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\ContactPage\\Styles.xaml")]
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Styles : global::Xamarin.Forms.ResourceDictionary
    {
        
        public Styles()
        {
            // Fills this dictionary from the XAML; without this call it stays empty.
            this.InitializeComponent();
        }
    }
}
