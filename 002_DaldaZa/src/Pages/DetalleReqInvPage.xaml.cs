/*
 * Code-behind of the requisition popup: InitializeComponent loads the XAML layout, and the close
 * button removes the topmost popup with an animated PopAsync.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    /// <summary>
    /// Lines of the inventory requisition in Main.DetReqInv.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReqInvPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DetalleReqInvPage()
        {
            InitializeComponent();
        }

        async void btnClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync(true);
        }
    }
}
