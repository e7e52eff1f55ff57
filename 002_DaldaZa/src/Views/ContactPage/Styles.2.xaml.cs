/*
 * Code-behind for a XAML-compiled resource dictionary whose members the linker must preserve.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace DaldaZa.Views.ContactPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[Preserve(AllMembers = true)]
	public partial class Styles : ResourceDictionary
	{
		/// <summary>
		/// Fills this dictionary with the entries declared in its XAML.
		/// </summary>
		public Styles() => InitializeComponent();
    }
}
