/*
 * Handles the context-menu actions on the rows of a tabbed page with a vacations tab and a
 * permissions tab. In each tab, the "more" action shows the row's fields in an action sheet. The
 * "delete" action asks for confirmation and goes on only for rows whose estado is "I". It then
 * posts a "del" SolicitudRH to the RRHH endpoint, using the first stored user and parameter
 * records from DataSQLite. The vacations handler drops the row from the shared MainViewModel list
 * only after the call succeeds. The permissions handler drops it before the call is made.
 */
using System;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Pages;
using DaldaZa.Services;
using DaldaZa.View;
using DaldaZa.ViewModels;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Essentials;
using DaldaZa.Models;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleSolicitudPermisoVacacionesPage : TabbedPage
    {
        #region Servicios 
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        #endregion
        /// <summary>
        /// Builds the page from its XAML first, then creates the service instances that the
        /// handlers use.
        /// </summary>
        public DetalleSolicitudPermisoVacacionesPage()
        {
            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
        }
        #region Evento en Tab de Vacaciones
        public async void OnMore(object sender, EventArgs e)
        {   
            // The sender is the row's MenuItem, and its CommandParameter carries that row's view
            // model. The cast throws if the parameter is of any other type.
            var item = ((MenuItem)sender);
            var solicitud = (HistorialPermVacItemViewModel)item.CommandParameter;
            // The action sheet is used only to display the fields, one per button label, and the
            // chosen button is ignored. The almuerzo label ends in "Hora" with no space before it.
            await Application.Current.MainPage.DisplayActionSheet("Solicitud", "Cancel", null, "ID:"+ solicitud.idPermiso.ToString(), string.Format($"Fecha Inicial: {solicitud.fechaInicial:d}"), string.Format($"Fecha Final: {solicitud.fechaFinal:d}"), "Estado:" + solicitud.EstadoLetra, "Observaciones:" + solicitud.observaciones, solicitud.CampoAdicional, "Dias: " +solicitud.NumeroDias.ToString(), solicitud.Hora, "Hora Almuerzo:"+solicitud.horaAlmuerzo, "Tiempo Almuerzo: "+ solicitud.tiempoAlmuerzo.ToString() + "Hora");       
        }

        public async void OnDelete(object sender, EventArgs e)
        {
            var item = ((MenuItem)sender);
            var YourViewModel = (HistorialPermVacItemViewModel)item.CommandParameter;

            if (await App.Master.DisplayAlert("Notificación", "¿Desea eliminar la Solicitud ?", "Yes", "No"))
            {
                // Only requests in state "I" can be deleted. Any other state falls through to the
                // warning below.
                if (YourViewModel.estado == "I")
                {
                    // Both records are taken with FirstOrDefault. If the local tables are empty,
                    // the property reads on user or parameter below throw.
                    var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

                    // The "del" operation with actividad 2 is sent along with the employee code
                    // and the request id, which identify the request to remove.
                    SolicitudRH solicitud = new SolicitudRH
                    {
                        i_operacion = "del",
                        i_actividad = 2,
                        i_codigoEmpleado = user.CodigoEmpleado,
                        i_idPermiso = YourViewModel.idPermiso
                    };
                    // The URL is built as URLBase + "/api" + the RRHH path, and the stored token
                    // type and access token go with the request.
                    var response = await apiService.PostSinList<SolicitudRH>(parameter.URLBase, "/api", $"/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, solicitud);

                    // On failure the error is shown and the method returns early, so the row stays
                    // in the list.
                    if (!response.IsSuccess)
                    {
                        await dialogService.ShowMessage("Error", response.Message);
                        return;
                    }
                    // The removal is skipped without error when HistPermVac is null.
                    MainViewModel.GetInstance().HistPermVac?.RemoveCommand.Execute(YourViewModel);
                }
                else
                {
                    await DisplayAlert("Advertencia", "La Solicitud no puede ser eliminada", "OK");
                }
            }
        }
        #endregion


        #region Evento en Tab de Permisos

        public async void OnMorePerm(object sender, EventArgs e)
        {
            var item = ((MenuItem)sender);
            var solicitud = (HistorialPermVaciones2ItemViewModel)item.CommandParameter;
            // Unlike the vacations sheet, Dias is shown as its own string with no "Dias: " prefix.
            await Application.Current.MainPage.DisplayActionSheet("Solicitud", "Cancel", null, "ID:" + solicitud.idPermiso.ToString(), string.Format($"Fecha Inicial: {solicitud.fechaInicial:d}"), string.Format($"Fecha Final: {solicitud.fechaFinal:d}"), "Estado:" + solicitud.EstadoLetra, 
                "Observaciones:" + solicitud.observaciones, solicitud.CampoAdicional, solicitud.Dias, solicitud.Hora, "Hora Almuerzo:" + solicitud.horaAlmuerzo, 
                "Tiempo Almuerzo: " + solicitud.tiempoAlmuerzo.ToString() + "Hora");
        }

        public async void OnDeletePerm(object sender, EventArgs e)
        {
            var item = ((MenuItem)sender);
            var YourViewModel = (HistorialPermVaciones2ItemViewModel)item.CommandParameter;

            if (await App.Master.DisplayAlert("Notificación", "¿Desea eliminar la Solicitud ?", "Yes", "No"))
            {
                if (YourViewModel.estado == "I")
                {
                    // The row is removed from the list before the API call, so it is gone whatever
                    // the response turns out to be.
                    MainViewModel.GetInstance().HistPermVac?.RemovePermCommand.Execute(YourViewModel);
                    var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                    var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

                    SolicitudRH solicitud = new SolicitudRH
                    {
                        i_operacion = "del",
                        i_actividad = 2,
                        i_codigoEmpleado = user.CodigoEmpleado,
                        i_idPermiso = YourViewModel.idPermiso
                    };
                    var response = await apiService.PostSinList<SolicitudRH>(parameter.URLBase, "/api", $"/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, solicitud);

                    if (!response.IsSuccess)
                    {
                        await dialogService.ShowMessage("Error", response.Message);
                        return;
                    }
                }
                else
                {
                    await DisplayAlert("Advertencia", "La solicitud no puede ser eliminada", "OK");
                }
            }
        }
        #endregion
        /// <summary>
        /// Clearing the selection lets the same row be tapped again. It also raises this event a
        /// second time, with a null item.
        /// </summary>
        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
