/*
 * Builds the health profile page's content by loading its XAML markup onto this ContentPage at
 * runtime.
 */
#pragma warning disable
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Views.ProfileUsers
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\ProfileUsers\\HealthProfilePage.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
	public partial class HealthProfilePage : global::Xamarin.Forms.ContentPage
	{
		private void __InitComponentRuntime()
		{
			// LoadFromXaml reads the XAML tied to HealthProfilePage and applies its elements and
			// property values to this instance.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(HealthProfilePage));
		}
	}
}
