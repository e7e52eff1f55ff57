/*
 * Row view model that extends the requisition model with four commands: authorize and annul, each
 * for the section-head list (RequiInvJefe) and the HR list (RequiInvRRHH) held by MainViewModel.
 * All four run through EnviarSol, which asks for confirmation, toggles the chosen list's loading
 * flag through a callback, and posts an AutorReqInv. Only when it returns true does the command
 * remove the list's stored row and show a success alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// One inventory requisition of the section-head and HR lists, with its authorize and annul
    /// commands. The row removed is the one the page stored in itemEliminar of its list.
    /// </summary>
    public class SolicitudesRequiInvItemViewModel : SolicitudesReqInventario
    {
        #region Services
        /// <summary>
        /// Each row holds its own service instances.
        /// </summary>
        private ApiService apiService;
        private DialogService dialogService;
        #endregion

        #region Constructors
        public SolicitudesRequiInvItemViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read returns a new RelayCommand; all four commands act on this row's
        /// req_correlativo and bod_alterno.
        /// </summary>
        public ICommand AutorizarSolCommand
        {
            get { return new RelayCommand(AutorizarSol); }
        }

        public ICommand AnularSolCommand
        {
            get { return new RelayCommand(AnularSol); }
        }

        public ICommand AutorizarRRHHSolCommand
        {
            get { return new RelayCommand(AutorizarRRHHSol); }
        }

        public ICommand AnularRRHHSolCommand
        {
            get { return new RelayCommand(AnularRRHHSol); }
        }

        private async void AutorizarSol()
        {
            // The list is looked up at execution time. The callback closes over it, so EnviarSol
            // toggles that list's indicator without knowing which list it is.
            var lista = MainViewModel.GetInstance().RequiInvJefe;
            if (await EnviarSol("AUT", v => lista.IsVisibleLoading = v))
            {
                // A declined confirmation or a failed post returns false and leaves the list
                // untouched.
                lista.RemoveCommand.Execute(lista.itemEliminar);
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {req_correlativo} Autorizada con éxito.", "Ok");
            }
        }

        private async void AnularSol()
        {
            var lista = MainViewModel.GetInstance().RequiInvJefe;
            if (await EnviarSol("ANL", v => lista.IsVisibleLoading = v))
            {
                lista.RemoveCommand.Execute(lista.itemEliminar);
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {req_correlativo} Anulada con éxito.", "Ok");
            }
        }

        private async void AutorizarRRHHSol()
        {
            var lista = MainViewModel.GetInstance().RequiInvRRHH;
            if (await EnviarSol("AUT", v => lista.IsVisibleLoading = v))
            {
                lista.RemoveCommand.Execute(lista.itemEliminar);
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {req_correlativo} Autorizada con éxito.", "Ok");
            }
        }

        private async void AnularRRHHSol()
        {
            var lista = MainViewModel.GetInstance().RequiInvRRHH;
            if (await EnviarSol("ANL", v => lista.IsVisibleLoading = v))
            {
                lista.RemoveCommand.Execute(lista.itemEliminar);
                await App.Master.DisplayAlert("Notificación", $"Solicitud # {req_correlativo} Anulada con éxito.", "Ok");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Asks for confirmation and posts the requisition with i_Opcion "AUT" or "ANL"; true when
        /// the server accepted it.
        /// </summary>
        private async Task<bool> EnviarSol(string opcion, Action<bool> cargando)
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The authorize question has no number; the annul question includes it, for example
            // correlativo 57 gives "¿Desea Anular la Solicitud #57 ?".
            var pregunta = opcion == "AUT" ? "¿Desea Autorizar la Solicitud?" : $"¿Desea Anular la Solicitud #{req_correlativo} ?";
            // The two-button DisplayAlert yields true for "Yes"; "No" ends here before any loading
            // flag or request.
            if (!await App.Master.DisplayAlert("Notificación", pregunta, "Yes", "No"))
            {
                return false;
            }
            // Loading is shown only after the user confirms.
            cargando(true);

            // The warehouse number is sent as text in i_CodBodega, and the user name comes from
            // the first stored user row.
            var aut = new AutorReqInv
            {
                i_usuario = user.UserName,
                i_req_correlativo = req_correlativo,
                i_CodBodega = bod_alterno.ToString(),
                i_Opcion = opcion,
            };

            var response = await apiService.PostSinList(param.URLBase, "/api", "/EmpleadosC/QuavaNor/PostSP_AutorizacionReqInv", user.TokenType, user.AccessToken, aut);
            // Cleared before the result is examined, so the indicator goes off on both outcomes.
            cargando(false);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                return false;
            }
            return true;
        }
        #endregion
    }
}
