/*
 * Represents one treasury request row, with commands to authorise or annul it. AutorizarSol asks
 * for confirmation and posts the authorisation. On success it reaches the shared list view model
 * through MainViewModel.GetInstance().Aprob_Tesoreria, removes that view model's item2 and clears
 * its loading flag. AnularSol only opens the annulment reason popup.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Services;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Pages;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Inherits the request fields from SolicitudTesoreria; the list view model fills them in when
    /// it builds each row.
    /// </summary>
    public class AprobSolcitudTesoreriaItemViewModel : SolicitudTesoreria
    {
        #region Services
        private ApiService apiService;

        private DialogService dialogService;
        private DataService dataService;
        private NavigationService navigationService;
        #endregion

        public AprobSolcitudTesoreriaItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }

        #region Comands

        public ICommand AutorizarSolCommand
        {
            get
            {
                return new RelayCommand(AutorizarSol);
            }
        }

        /// <summary>
        /// The first stored user and parameter rows are read before the confirmation, so they are
        /// fetched even if the user declines. i_tiposol takes the first character of F_Pago, so
        /// F_Pago must be non-empty; for example, an F_Pago starting with "T" sends "T".
        /// </summary>
        private async void AutorizarSol()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var answer = await App.Master.DisplayAlert("Notificación", "¿Desea Autorizar la Solicitud?", "Yes", "No");

            if (answer)
            {
                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.Aprob_Tesoreria.IsVisibleLoading = true;
                var inidivi = new AutTesoreira
                {
                    i_mes = this.Mes,
                    i_year = this.Año,
                    i_solicitud = this.Solicitud,
                    i_autoriza = "S",
                    i_operacion = "AUT",
                    i_usuario = user.UserName,
                    i_tiposol = this.F_Pago.Substring(0, 1)


                };
                var response = await apiService.PostSinList(
                    parameter.URLBase,
                     "/api",
                     "/EmpleadosC/QuavaNor/PostSp_Aut_Den_Tesoreria",
                     user.TokenType,
                    user.AccessToken,
                    inidivi);

                // On failure the loading flag is cleared before the message is shown, so the
                // overlay is not left up behind it.
                if (!response.IsSuccess)
                {
                    mainViewModel.Aprob_Tesoreria.IsVisibleLoading = false;
                    await dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                    return;
                }
                
                // The row removed is whatever Aprob_Tesoreria.item2 holds, not necessarily this
                // item. If item2 is not in the list, nothing is removed.
                var item1 = mainViewModel.Aprob_Tesoreria.item2;
                mainViewModel.Aprob_Tesoreria.RemoveCommand.Execute(item1);
                mainViewModel.Aprob_Tesoreria.IsVisibleLoading = false;
                // The number shown is Año + Mes followed by Solicitud left-padded with zeros to
                // four characters; for example, Solicitud "27" appears as "0027".
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {Año + Mes}{Solicitud.PadLeft(4,'0')} aprobada con exito", "Ok");
            }
        }

        public ICommand AnularSolCommand
        {
            get
            {
                return new RelayCommand(anularSol);
            }
        }

        /// <summary>
        /// Opens the annulment popup without passing it this item.
        /// </summary>
        private async  void anularSol()
        {

            await PopupNavigation.PushAsync(new MotivoAnularTesoreriaPopPup());
        }
        #endregion
    }
}
