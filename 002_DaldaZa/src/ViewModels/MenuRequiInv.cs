/*
 * Builds the requisition submenu from the access rules that the API returns for the stored user.
 * The constructor starts LoadAccesos without waiting for it. LoadAccesos fetches a single
 * AccesosZF, splits its comma-separated accesos text into the shared Permisos.Reglasusuario array,
 * and then adds up to two entries through Permisos.TieneRegla: rule "1" for the section chief and
 * rule "2" for human resources. The same file declares NewCitaMedicaEmpleadoItemViewModel, an item
 * type with no members of its own.
 */
namespace DaldaZa.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using DaldaZa.Classes;
    using DaldaZa.Data;
    using DaldaZa.Models;
    using DaldaZa.Services;

    public class MenuRequiInv
    {
        // PROPIEDADES
        private DataService dataService;

        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        public ObservableCollection<SubMenuOpcionesItemViewModel> MenuOpcRequisisiones { get; set; }

        public MenuRequiInv()
        {
            this.dataService = new DataService();
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.MenuOpcRequisisiones = new ObservableCollection<SubMenuOpcionesItemViewModel>();
            this.LoadAccesos();
        }

        private async void LoadAccesos()
        {
            // Unlike the other menu view models, an offline device only gets a message here; the
            // page is not left.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var User1 = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parametros1 = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string url = string.Format($"/EmpleadosC/QuavaNor/Getsp_segu_accxusu_App?i_operacion=Get&i_accion=INV&i_usuario={User1.UserName}");

            // Expects a single AccesosZF object rather than a list; an unsuccessful response
            // returns to the previous page without a message.
            var response = await this.apiService.GetSinList<DaldaZa.Models.AccesosZF>(parametros1.URLBase, "/api", url, User1.TokenType, User1.AccessToken);
            if (response.IsSuccess == false)
            {
                await this.navigationService.Back();
                return;
            }

            AccesosZF accesos1 = (AccesosZF)response.Result;


            // A missing access record or an empty accesos string also returns to the previous page
            // without a message.
            if (accesos1 == null || accesos1.accesos == "")
            {
                await this.navigationService.Back();
                return;
            }

            // For example, "1,2" becomes {"1","2"}. The array overwrites Permisos.Reglasusuario
            // for every reader of it, and the checks below run only after it has been replaced.
            Permisos.Reglasusuario = accesos1.accesos.Split(',');

            if (Permisos.TieneRegla("1"))
            {
                // Entries are added in a fixed order, section chief before human resources, so a
                // user holding both rules sees both in that order.
                this.MenuOpcRequisisiones.Add(new SubMenuOpcionesItemViewModel
                {
                    DisplayName = "Jefe Sección",
                    Logo = "ic_jefxSec.png",
                    Codigo = "JefxSeccInv"
                });
            }
            // ACCESO A RRHH
            if (Permisos.TieneRegla("2"))
            {
                this.MenuOpcRequisisiones.Add(new SubMenuOpcionesItemViewModel
                {
                    DisplayName = "RR HH",
                    Logo = "ic_rrh.png",
                    Codigo = "RRHHInv"
                });
            }
        }
    }

    public class NewCitaMedicaEmpleadoItemViewModel : HorasDisponibles
    {
        #region Constructor
        public NewCitaMedicaEmpleadoItemViewModel()
        {

        }
        #endregion
    }
}
