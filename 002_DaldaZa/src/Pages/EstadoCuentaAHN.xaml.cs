/*
 * Code-behind for a Xamarin.Forms tabbed page whose constructor only builds the page from its
 * XAML, which is compiled ahead of time.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstadoCuentaAHN : Xamarin.Forms.TabbedPage
    {

        public EstadoCuentaAHN()
        {
            // The generated InitializeComponent creates the XAML-declared elements; without it the
            // page shows nothing.
            InitializeComponent();
        }
      

    }
}
