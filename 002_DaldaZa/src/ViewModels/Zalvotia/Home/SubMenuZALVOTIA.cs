/*
 * Fills a ZALVOTIA submenu with the options the server grants the stored user. The constructor
 * starts LoadAccesosSubMenu without awaiting it. That method checks connectivity, reads the first
 * User and Parameter rows from SQLite, and requests MenuOpciones with the user's token. It then
 * rebuilds MenuOpcZALVOTIA through ReloadMenu. If there is no connection, the request fails or the
 * result is empty, it shows a message and navigates back. RefreshCommand reruns the same load.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels.Zalvotia.Home
{
    /// <summary>
    /// Builds the ZALVOTIA submenu from the options the server returns for the current user.
    /// </summary>
    public class SubMenuZALVOTIA
    {
        #region Atributos
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Propiedades Publicas
        /// <summary>
        /// A view bound to this collection sees each reload because ReloadMenu clears and refills
        /// the same instance rather than assigning a new one.
        /// </summary>
        public ObservableCollection<SubMenuZALVOTIAItemViewModel> MenuOpcZALVOTIA
        {
            get;
            set;
        }
        #endregion

        #region Constructores
        /// <summary>
        /// The load is async void and not awaited here, so the constructor returns with an empty
        /// collection that fills in later.
        /// </summary>
        public SubMenuZALVOTIA()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();

            //inicializacion de la lista
            MenuOpcZALVOTIA = new ObservableCollection<SubMenuZALVOTIAItemViewModel>();

            //Cargamos los datos del submenu
            LoadAccesosSubMenu();
        }
        #endregion

        #region Metodos
        private async void LoadAccesosSubMenu()
        {
            //verificar que hay conexión a internet
            if (!CrossConnectivity.Current.IsConnected)
            {
                // Each failure branch returns after navigating back, so no request is sent and the
                // collection is left as it was.
                await dialogService.ShowMessage("Error", "Revisa tú conexión a internet e intenta nuevamente. ");
                await navigationService.Back();
                return;
            }

            //cargo al usuario desde la sqlite
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //cargo la url desde la sqlite
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //Preparamos el controlador
            string controlador = $"/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={user.CodigoEmpleado}&I_username={user.UserName}&i_operacion={"E3"}";

            //cargamos los accesos
            Response response = await apiService.Get<MenuOpciones>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //si la petición no es exitosa la consulta
            if (!response.IsSuccess)
            {
                // ReloadMenu is not reached on a failed request, so items from an earlier
                // successful load stay in the collection.
                await dialogService.ShowMessage("Error", "El menú no fue cargado de manera correcta por favor intente nuevamente");
                await navigationService.Back();
                return;
            }

            //recargo el menu
            ReloadMenu((List<MenuOpciones>)response.Result);

            //verificamos si el count esta en 0
            if (MenuOpcZALVOTIA.Count == 0)
            {
                // This check runs after ReloadMenu, so it also fires when the server succeeds with
                // an empty list: zero options clear the menu, show this notice and navigate back.
                await dialogService.ShowMessage("Notificación", "No cuenta con ningún acceso a ZALVOTIA, favor solicitarlo a soporte.");
                await navigationService.Back();
            }
        }

        /// <summary>
        /// Clearing first makes a refresh replace the items rather than append to them. Each option
        /// is copied field by field into a new item, and Codigo is what the item's SelectOpcion
        /// later matches on.
        /// </summary>
        private void ReloadMenu(List<MenuOpciones> result)
        {
            MenuOpcZALVOTIA.Clear();
            foreach (var M in result)
            {
                MenuOpcZALVOTIA.Add(new SubMenuZALVOTIAItemViewModel
                {
                    Codigo = M.Codigo,
                    Cod_Opcion = M.Cod_Opcion,
                    DisplayName = M.DisplayName,
                    Logo = M.Logo
                });
            }
        }
        #endregion

        #region Comandos
        public ICommand RefreshCommand
        {
            get
            {
                // Every read of the property builds a new RelayCommand around Refresh.
                return new RelayCommand(Refresh);
            }
        }

        public void Refresh()
        {
            // Not awaited; it repeats the whole load, including the connectivity check and the
            // back navigation on failure.
            LoadAccesosSubMenu();
        }
        #endregion
    }
}
