/*
 * Row view model for a journal entry awaiting authorisation, inheriting the AsientoDiario fields.
 * Authorising asks for confirmation, posts the entry's year, month and Partida to
 * Postsp_PartidaAsientoDiario, and on success removes the entry held in the shared AprobAD view
 * model's item2 from that list. Denying only opens the MotivoAnularAD popup and posts nothing from
 * here.
 */
using System;
using DaldaZa.Models;
using DaldaZa.Services;
using System.Linq;
using Xamarin.Forms;
using DaldaZa.Data;
using DaldaZa.Classes;
using GalaSoft.MvvmLight.Views;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;

namespace DaldaZa.ViewModels
{
    public class AprobacionADItemViewModel : AsientoDiario
    {
        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion
        #region Constructors
        /// <summary>
        /// Each row creates its own service instances.
        /// </summary>
        public AprobacionADItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        public ICommand AutorizarSolCommand
        {
            get
            {
                return new RelayCommand(AprobarSol);
            }
        }

        /// <summary>
        /// Requires a stored user and parameter row; the confirmation dialog is shown before any
        /// loading state changes.
        /// </summary>
        private async void AprobarSol()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var confirm = await App.Master.DisplayAlert("Notificación", "¿Desea Autorizar la Solicitud?", "Yes", "No");
            if (confirm)
            {

                var mainViewModel = MainViewModel.GetInstance();
                mainViewModel.AprobAD.IsVisibleLoading = true;
                // item2 is read from the page view model, so the row removed later is whatever was
                // stored there when this runs.
                var item = mainViewModel.AprobAD.item2;
                // This call always sends opcion "1" and leaves i_motivo and i_moneda empty.
                var post = new PostAsientoDiario()
                {
                    s_usuario = user.UserName,
                    i_mes = this.Mes,
                    i_motivo = "",
                    i_partida = this.Partida,
                    i_year = this.Año,
                    opcion = "1",
                    i_moneda = ""
                };

                var response = await this.apiService.PostSinList<PostAsientoDiario>(
                    param.URLBase,
                    "/api",
                    "/EmpleadosC/QuavaNor/Postsp_PartidaAsientoDiario",
                    user.TokenType,
                    user.AccessToken,
                    post);

                // A failed post hides the overlay and keeps the row, so the user can try again.
                if (!response.IsSuccess)
                {
                    mainViewModel.AprobAD.IsVisibleLoading = false;
                    await this.dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                    return;
                }
                mainViewModel.AprobAD.RemoveCommand.Execute(item);
                mainViewModel.AprobAD.IsVisibleLoading = false;
                // The success message shows the entry's Partida as its number.
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {Partida.ToString()} aprobada con éxito", "Ok");
            }
        }

        public ICommand DenegarSolCommand
        {
            get
            {
                return new RelayCommand(DenegarSol);
            }
        }

        /// <summary>
        /// No request is made here; the pushed MotivoAnularAD page handles the rest of the denial.
        /// </summary>
        private async void DenegarSol()
        {
            await PopupNavigation.PushAsync(new Pages.MotivoAnularAD());
        }
        #endregion
    }
}
