using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlotePagoIndividualPage : TabbedPage
    {
        /// <summary>
        /// Bindings such as RefreshCommand, BeaconsFound and IsBusy stay inert until a
        /// BindingContext is set.
        /// </summary>
        public BlotePagoIndividualPage()
        {
            InitializeComponent();
        }

    }
}
