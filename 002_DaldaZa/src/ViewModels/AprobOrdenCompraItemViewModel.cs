/*
 * Row view model for a purchase request awaiting approval: it inherits the request's fields and
 * exposes an approve and a deny command. Approving asks for confirmation, maps the i_modolst code
 * to an origin tag, splits Seccion into its parts and posts a change with the locally stored
 * user's credentials. On success it removes the entry held in the shared AprobacionOC view model's
 * item2 from that list. Denying posts nothing here and only opens a popup.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    using Rg.Plugins.Popup.Services;

    public class AprobOrdenCompraItemViewModel : SolicitudesCompra
    {
        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Origin tag sent with the approval; it is set only in AprobarSol from i_modolst.
        /// </summary>
        private string w_Origen;
        #endregion


        #region Constructor
        public AprobOrdenCompraItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        /// <summary>
        /// Builds a new RelayCommand on every read, so each binding gets its own instance.
        /// </summary>
        public ICommand AprovarSolCommand
        {
            get
            {
                return new RelayCommand(AprobarSol);
            }
        }
        /// <summary>
        /// Needs at least one stored user and one parameter row; FirstOrDefault gives null
        /// otherwise, and the later reads of their properties would throw.
        /// </summary>
        private async void AprobarSol()
        {

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var confirm = await App.Master.DisplayAlert("Notificación", "¿Desea Aprobar la Solicitud?", "Yes","No");
            
            if (confirm)
            {          
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.AprobacionOC.IsVisibleLoading = true;
                // The row removed on success is the one held in AprobacionOC.item2 when this runs,
                // not necessarily this instance.
                var item = mainViewModel.AprobacionOC.item2;

                // Codes 1 to 5 map to origin tags; any other code leaves w_Origen at its previous
                // value, which is null for a new instance.
                if (i_modolst == "1")
                {
                    w_Origen = "SEC";
                }
                if (i_modolst == "2")
                {
                    w_Origen = "RHH";
                }
                if (i_modolst == "3")
                {
                    w_Origen = "CMP";
                }
                if (i_modolst == "4")
                {
                    w_Origen = "GNC";
                }
                if (i_modolst == "5")
                {
                    w_Origen = "ACF";
                }
                // Seccion must hold at least five dash-separated parts, mapped in order to
                // i_fondo, i_subfondo, i_area, i_centro and i_seccion; for example "1-2-3-4-5"
                // gives i_fondo "1" and i_seccion "5", while fewer parts make the indexing throw.
                string[] array3 = Seccion.Split('-');
                //  Postsp_cmp_solcompra_app
                var post = new AprobSolicitudCompra()
                {
                    i_operacion = "CHG",
                    i_year = Año,
                    i_mes = Mes,
                    i_fondo = array3[0],
                    i_subfondo = array3[1],
                    i_area = array3[2],
                    i_centro = array3[3],
                    i_seccion = array3[4],
                    i_solicitud = Solicitud,
                    i_estado = "A",
                    i_origen = w_Origen,
                    i_fecha = "",
                    s_empresa = "za",
                    s_usuario = user.UserName,
                    i_mdeniega = ""
                };

                // Sent as operation CHG with estado A; the call is awaited, so the loading overlay
                // stays on until the server replies.
                var response = await this.apiService.PostSinList<AprobSolicitudCompra>(
                    param.URLBase,
                    "/api",
                    "/EmpleadosC/QuavaNor/Postsp_cmp_solcompra_app",
                    user.TokenType,
                    user.AccessToken,
                    post);

                // On failure the overlay is hidden and the row stays in the list, so the user can
                // retry.
                if (!response.IsSuccess)
                {
                    mainViewModel.AprobacionOC.IsVisibleLoading = false;
                    await this.dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                    return;
                }
                // The row is removed before the success alert, so the list is already updated
                // while the alert is shown.
                mainViewModel.AprobacionOC.RemoveCommand.Execute(item);
                mainViewModel.AprobacionOC.IsVisibleLoading = false;
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {this.SC} aprobada con exito", "Ok");
            }
        }

        public ICommand AnularSolCommand
        {
            get
            {
                return new RelayCommand(AnularSol);
            }
        }
        /// <summary>
        /// Denial makes no request here; it only pushes MotivoAnularPopPup onto the popup stack.
        /// </summary>
        private async void AnularSol()
        {

            await PopupNavigation.PushAsync(new Pages.MotivoAnularPopPup());

        }
        #endregion

    }
}
