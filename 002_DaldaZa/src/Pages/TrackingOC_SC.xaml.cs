/*
 * Xamarin.Forms page code-behind whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackingOC_SC : ContentPage
    {
        public TrackingOC_SC()
        {
            // Must run before any XAML-named element is used.
            InitializeComponent();
        }
    }
}
