/*
 * Code-behind for a page that lists inventory requisition requests. Its menu items either show a
 * request's fields in an action sheet or open a popup with the request's details. Its two buttons
 * store the tapped row on the MainViewModel singleton's RequiInvJefe. Both the popup and the
 * buttons go through that shared singleton.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequiInvJefxSecPage : ContentPage
    {
        public RequiInvJefxSecPage()
        {
            InitializeComponent();
        }
        private async void Onmore(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            SolicitudesRequiInvItemViewModel vm = (SolicitudesRequiInvItemViewModel)menuItem.CommandParameter;
            // Only states "P" and "A" show a sheet, and any other state shows nothing. The "A"
            // sheet adds the authorizer and the authorization date in short-date form.
            if (vm.req_estado == "P")
            {

                var action = await Application.Current.MainPage.DisplayActionSheet("Solicitud", "Cancel", null, vm.Solicitud, vm.FechaSolicitud, vm.Estado, vm.Tipo, vm.Lps, vm.Dlr, "Orden Trabajo:" + vm.cod_ordenTrabajo.ToString(), string.Format("Solicitante: {0}-{1}", vm.emp_codigo, vm.Nombres), vm.Bodega, vm.Descripcion);
            }

            if (vm.req_estado == "A")
            {
                var action = await Application.Current.MainPage.DisplayActionSheet("Solicitud", "Cancel", null, vm.Solicitud, vm.FechaSolicitud, vm.Estado, vm.Tipo, vm.Lps, vm.Dlr, "Orden Trabajo:" + vm.cod_ordenTrabajo.ToString(), string.Format("Solicitante: {0}-{1}", vm.emp_codigo, vm.Nombres), vm.Bodega, vm.Descripcion,"Autoriza: "+vm.usu_autoriza, string.Format("Fecha Autoriza: {0:d}", vm.req_fAutoriza) );

            }

        }

        /// <summary>
        /// Clearing the selection at once leaves no row highlighted and lets the same row fire the
        /// event again when tapped.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private async void OnDetalle(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            var solActual = menuItem.CommandParameter as SolicitudesRequiInvItemViewModel;
            // The detail view model is built from the request's req_correlativo and stored on the
            // singleton before the popup page is created and pushed.
            MainViewModel.GetInstance().DetReqInv = new DetalleReqInvViewModel(solActual.req_correlativo);
            await PopupNavigation.PushAsync(new DetalleReqInvPage());
        }

        /// <summary>
        /// Only records the button's bound row in RequiInvJefe.itemEliminar, the same field
        /// btnAnular_Clicked sets.
        /// </summary>
        private void btnAprobar_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button; 
            var element = button.BindingContext as SolicitudesRequiInvItemViewModel;
            MainViewModel.GetInstance().RequiInvJefe.itemEliminar = element;
        }

        private void btnAnular_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            var element = button.BindingContext as SolicitudesRequiInvItemViewModel;
            MainViewModel.GetInstance().RequiInvJefe.itemEliminar = element;
        }
    }
}
