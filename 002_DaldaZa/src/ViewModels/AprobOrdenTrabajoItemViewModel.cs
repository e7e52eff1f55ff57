/*
 * Row view model for a work-order request that adds approve and cancel commands to the fields
 * inherited from OrdenTrabajo. Both commands ask for confirmation and show the loading overlay on
 * the shared MainViewModel's AprobOT. They post an AutOT payload to the same endpoint, differing
 * only in i_Opcion ("AUT" or "ANL"). On success they pass AprobOT.item2 to AprobOT's
 * RemoveCommand, hide the overlay and confirm.
 */
using System;
using System.Linq;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace DaldaZa.ViewModels
{
    public class AprobOrdenTrabajoItemViewModel: OrdenTrabajo
    {
        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        /// <summary>
        /// Each row creates its own service instances.
        /// </summary>
        public AprobOrdenTrabajoItemViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.dataService = new DataService();
            this.navigationService = new NavigationService();
        }

        public ICommand AutorizarSolCommand
        {
            get
            {
                return new RelayCommand(AutorizarSol);
            }
        }

        /// <summary>
        /// The stored user and parameters are read before the confirmation prompt, so they are
        /// needed even if the user declines.
        /// </summary>
        private async void AutorizarSol()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            bool answer = await App.Master.DisplayAlert("Notificación", $"¿Desea Autorizar la Solicitud?", "Yes", "No");
            if (answer)
            {
                MainViewModel mainViewModel = MainViewModel.GetInstance();
                mainViewModel.AprobOT.IsVisibleLoading = true;

                // The request is identified by sol_solicitud and sol_year from OrdenTrabajo, and
                // i_otrabajo is fixed at 0.
                var aut = new AutOT
                {
                    i_username = user.UserName,
                    s_solicitud = sol_solicitud,
                    i_year = sol_year,
                    i_otrabajo = 0,
                    i_Opcion = "AUT",
                };

                var respose = await this.apiService.PostSinList(param.URLBase, "/api", "/EmpleadosC/QuavaNor/PostSP_AprobSolicitud_OT", user.TokenType, user.AccessToken, aut);
                // On failure the overlay is hidden, the row is left in place and a generic error
                // is shown instead of the server message.
                if (!respose.IsSuccess)
                {
                    mainViewModel.AprobOT.IsVisibleLoading = false;
                    await this.dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                    return;
                }
                // The object passed for removal is AprobOT.item2, not this row instance.
                var id = mainViewModel.AprobOT.item2;
                mainViewModel.AprobOT.RemoveCommand.Execute(id);

                mainViewModel.AprobOT.IsVisibleLoading = false;
                await App.Master.DisplayAlert("Notificación", $"Solicitud #{sol_solicitud} Autorizada con éxito.", "Ok");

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
        /// Same flow as AutorizarSol with i_Opcion "ANL"; only the confirmation and success texts
        /// differ.
        /// </summary>
        private async void AnularSol()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            bool answer = await App.Master.DisplayAlert("Notificación", $"¿Desea Anular la Solicitud #{sol_solicitud} ?", "Yes", "No");
            if (answer)
            {
                MainViewModel mainViewModel = MainViewModel.GetInstance();
                mainViewModel.AprobOT.IsVisibleLoading = true;

                var aut = new AutOT
                {
                    i_username = user.UserName,
                    s_solicitud = sol_solicitud,
                    i_year = sol_year,
                    i_otrabajo = 0,
                    i_Opcion = "ANL",
                };

                var respose = await this.apiService.PostSinList(param.URLBase, "/api", "/EmpleadosC/QuavaNor/PostSP_AprobSolicitud_OT", user.TokenType, user.AccessToken, aut);
                if (!respose.IsSuccess)
                {
                    mainViewModel.AprobOT.IsVisibleLoading = false;
                    await this.dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                    return;
                }
                var id = mainViewModel.AprobOT.item2;
                mainViewModel.AprobOT.RemoveCommand.Execute(id);

                mainViewModel.AprobOT.IsVisibleLoading = false;
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {sol_solicitud} Anulada con éxito.", "Ok");

            }


        }





    }
}
