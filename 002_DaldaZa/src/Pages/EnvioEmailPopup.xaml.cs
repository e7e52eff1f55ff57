/*
 * A popup page that closes itself when its close button is tapped.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace DaldaZa.Pages
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnvioEmailPopup : Rg.Plugins.Popup.Pages.PopupPage
	{
		public EnvioEmailPopup()
		{
			InitializeComponent();
		}

		async void btnClose_Clicked(object sender, EventArgs e)
		{
			// Pops the topmost popup with animation, which is this page only while no other popup
			// sits above it.
			await PopupNavigation.PopAsync(true);
		}
	}
}
