using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlotePagoIndividualPage : TabbedPage
    {
        /// <summary>
        /// The page binds Main.BoletaPago; the slip lines use the row template built in code.
        /// </summary>
        public BlotePagoIndividualPage()
        {
            InitializeComponent();
            ListaBoleta.ItemTemplate = CreateBoletaItemTemplate();
        }

    }
}
