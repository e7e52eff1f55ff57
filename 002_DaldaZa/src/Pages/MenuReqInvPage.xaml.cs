/*
 * A Xamarin.Forms page whose layout is loaded from compiled XAML, with no further behavior.
 */
using System.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuReqInvPage : ContentPage
    {
        public MenuReqInvPage()
        {
            // Builds the XAML-declared controls, which exist only after this call.
            InitializeComponent();
        }
    }
}
