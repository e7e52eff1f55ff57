/*
 * Xamarin.Forms page whose content is defined by its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubMenuZalvotia : ContentPage
	{
		public SubMenuZalvotia ()
		{
			// Must run first so XAML-declared elements exist before use.
			InitializeComponent ();
		}
	}
}
