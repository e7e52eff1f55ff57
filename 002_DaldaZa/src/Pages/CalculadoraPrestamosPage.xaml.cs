/*
 * Code-behind for a Xamarin.Forms tabbed page whose tabs are built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalculadoraPrestamosPage : TabbedPage
	{
		public CalculadoraPrestamosPage()
		{
			InitializeComponent();
		}
	}
}
