using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
namespace DaldaZa.Views.ErrorAndEmpty
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Styles : ResourceDictionary
	{
       /// <summary>
       /// Must stay the constructor called by the XAML x:Class partial; InitializeComponent loads
       /// the label and two gradient button styles into this dictionary.
       /// </summary>
       public Styles()
        {
            // Link the XAML code with the style.
            InitializeComponent();
        }
	}
}
