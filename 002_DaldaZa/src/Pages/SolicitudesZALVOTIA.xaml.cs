

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.View;
using System.Runtime.CompilerServices;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudesZALVOTIA : TabbedPage
    {
        /// <summary>
        /// Both tabs bind to one ZalvotiaSolicitudes context, set in XAML from the Locator's Main.
        /// </summary>
        public SolicitudesZALVOTIA()
        {
            // Must run first, since it builds both tabs and applies their bindings.
            InitializeComponent();

        }
    }
}
