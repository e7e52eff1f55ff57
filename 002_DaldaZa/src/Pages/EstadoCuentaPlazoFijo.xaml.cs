/*
 * Tabbed page whose constructor only builds its layout from XAML compiled at build time, holding
 * no state or logic.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstadoCuentaPlazoFijo : TabbedPage
    {
        public EstadoCuentaPlazoFijo()
        {
            InitializeComponent();
        }
    }
}
