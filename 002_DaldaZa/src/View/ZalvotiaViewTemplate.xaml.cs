/*
 * Xamarin.Forms ContentView whose content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class ZalvotiaViewTemplate : ContentView
        {
            public ZalvotiaViewTemplate ()
		{
			// Builds the XAML-defined content before the view is used.
			InitializeComponent ();
		}
	}
}
