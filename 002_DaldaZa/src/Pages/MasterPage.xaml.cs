using DaldaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    /// <summary>
    /// Signed-in shell: the side menu (MenuPage) and the navigation stack that starts at HomePage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : FlyoutPage
    {
        public MasterPage()
        {
            // The "MENÚ" tab built below binds this slot, so it is filled first.
            MainViewModel.GetInstance().MenuOpcinesApp = new MenuOpcionesViewModel();
            InitializeComponent();
            App.Master = this;
            App.Navigator = Navigator;
        }
    }
}
