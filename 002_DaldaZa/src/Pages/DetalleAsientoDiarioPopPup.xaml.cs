/*
 * Code-behind of the journal-entry popup: InitializeComponent loads the XAML layout, and the close
 * button removes the topmost popup with an animated PopAsync.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    /// <summary>
    /// Accounting lines of the journal entry in Main.DetAD.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleAsientoDiarioPopPup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DetalleAsientoDiarioPopPup()
        {
            InitializeComponent();
        }

        async void btnClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync(true);
        }
    }
}
