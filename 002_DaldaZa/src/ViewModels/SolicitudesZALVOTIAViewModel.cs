/*
 * View model for two requests: a change of contribution percentage and a withdrawal. The
 * constructor marks the period pickers unselected and starts LoadAportacion. That method fetches
 * the first stored user's contribution info and, only for a member, fills the current percentage
 * and shows the controls. Each command validates its own fields and passes a body to
 * EnviarSolicitud. That method adds the employee code and user name, shows the indicator of the
 * section that sent, posts, and restores the controls. The plain input properties raise no change
 * notification; only the display and indicator properties do.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Requests to ZALVOTIA: change of the contribution percentage (CAM) and withdrawal (RET).
    /// </summary>
    public class SolicitudesZALVOTIAViewModel : INotifyPropertyChanged
    {
        #region Atributos
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private string aportacionActualV;
        /// <summary>
        /// One indicator is shown while a change is being sent and the other while a withdrawal is;
        /// the two visibility flags are always set together.
        /// </summary>
        private bool isIndicator;
        private bool isVisible;
        private bool isIndicator2;
        private bool isVisible2;
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Propiedades
        /// <summary>
        /// Auto-properties with no notification, so a value assigned in code is not pushed to the
        /// view.
        /// </summary>
        public string PorcentajeAportacion { get; set; }
        public string Observacion { get; set; }
        /// <summary>
        /// Quincena and Mes hold zero-based picker indexes; -1 means nothing is chosen yet.
        /// </summary>
        public int Quincena { get; set; }
        public int Mes { get; set; }
        /// <summary>
        /// Year as text; it is converted with int.Parse when a change is sent.
        /// </summary>
        public string anio { get; set; }
        public string ObservacionRetiro { get; set; }

        public string AportacionActualV
        {
            get { return aportacionActualV; }
            set
            {
                if (aportacionActualV != value)
                {
                    aportacionActualV = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AportacionActualV)));
                }
            }
        }
        public bool IsIndicator
        {
            get { return isIndicator; }
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                }
            }
        }
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));
                }
            }
        }
        public bool IsIndicator2
        {
            get { return isIndicator2; }
            set
            {
                if (isIndicator2 != value)
                {
                    isIndicator2 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsIndicator2)));
                }
            }
        }
        public bool IsVisible2
        {
            get { return isVisible2; }
            set
            {
                if (isVisible2 != value)
                {
                    isVisible2 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible2)));
                }
            }
        }
        #endregion

        #region Constructores
        public SolicitudesZALVOTIAViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            Quincena = -1;
            Mes = -1;
            // LoadAportacion is async void, so the constructor returns before the reply and the
            // display updates later through notifications.
            LoadAportacion();
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Shows the current percentage; the buttons are enabled only for a member (Existe "S").
        /// </summary>
        private async void LoadAportacion()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The employee code travels in the query string of the GET.
            string controlador = $"/EmpleadosC/ZALVOTIA/Get_SP_InfoAportacion?i_codigoEmpleado={user.CodigoEmpleado}";
            Response response = await apiService.GetSinList<infoAportacion>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // The typed call returns the object in Result, which is cast back here.
            infoAportacion info = (infoAportacion)response.Result;
            // A null result counts as not being a member; in that case IsVisible and IsVisible2
            // keep their false default.
            if (info == null || info.Existe != "S")
            {
                await dialogService.ShowMessage("Notificación", "No se encuentra afiliado a ZALVOTIA.");
                return;
            }
            // A percentage of 5 shows as "Aportación actual: 5%".
            AportacionActualV = $"Aportación actual: {info.Porcentaje_Deduc_Planilla}%";
            IsVisible = true;
            IsVisible2 = true;
        }

        /// <summary>
        /// Posts the request; on success confirms it and returns to the menu.
        /// </summary>
        private async void EnviarSolicitud(SolicitudesZALVOTIA solicitud)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // The code is sent as text, and the user name comes from the same first stored row.
            solicitud.i_codigoEmpleado = user.CodigoEmpleado.ToString();
            solicitud.i_usuario = user.UserName;

            // The operation code decides which indicator appears; "CAM" lights the first and
            // anything else the second.
            bool cambio = solicitud.i_operaion == "CAM";
            // Both sets of controls are hidden while the post runs.
            IsVisible = IsVisible2 = false;
            IsIndicator = cambio;
            IsIndicator2 = !cambio;

            Response response = await apiService.PostSinList<SolicitudesZALVOTIA>(param.URLBase, "/api",
                "/EmpleadosC/ZALVOTIA/PostSP_SolicitudesZALVOTIA", user.TokenType, user.AccessToken, solicitud);

            // Controls are restored before the result is checked, so after an error the user can
            // send again.
            IsIndicator = IsIndicator2 = false;
            IsVisible = IsVisible2 = true;
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            await dialogService.ShowMessage("Notificación", "La solicitud se envió correctamente.");
            await navigationService.Back();
        }
        #endregion

        #region Comandos
        public ICommand SolicitudCambioCommand
        {
            get { return new RelayCommand(SolicitudCambio); }
        }

        private async void SolicitudCambio()
        {
            decimal porcentaje;
            // Empty input gets its own message before parsing is attempted.
            if (string.IsNullOrEmpty(PorcentajeAportacion))
            {
                await dialogService.ShowMessage("Advertencia", "Debe ingresar el porcentaje de aportación.");
                return;
            }
            // Parsing follows the device culture, so the decimal separator depends on it. "0",
            // negative numbers and non-numeric text are rejected, and there is no upper limit.
            if (!decimal.TryParse(PorcentajeAportacion, out porcentaje) || porcentaje <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "El porcentaje debe ser un número mayor a 0.");
                return;
            }
            // The fortnight, month and year are all required; a -1 index means that picker was
            // never set.
            if (Quincena < 0 || Mes < 0 || string.IsNullOrEmpty(anio))
            {
                await dialogService.ShowMessage("Advertencia", "Debe seleccionar la quincena, el mes y el año.");
                return;
            }
            // Picker indexes become one-based: fortnight index 0 is sent as 1 and month index 11
            // as 12. EnviarSolicitud is async void and is started without waiting.
            EnviarSolicitud(new SolicitudesZALVOTIA
            {
                i_operaion = "CAM",
                i_NuevaAportacion = porcentaje,
                i_observacion = Observacion,
                i_quincena = Quincena + 1,
                i_mes = Mes + 1,
                i_anio = int.Parse(anio),
            });
        }

        public ICommand SolicitudRetiroCommand
        {
            get { return new RelayCommand(SolicitudRetiro); }
        }

        private async void SolicitudRetiro()
        {
            // A withdrawal needs only its observation; no percentage or period is sent.
            if (string.IsNullOrEmpty(ObservacionRetiro))
            {
                await dialogService.ShowMessage("Advertencia", "Debe ingresar una observación para el retiro.");
                return;
            }
            EnviarSolicitud(new SolicitudesZALVOTIA
            {
                i_operaion = "RET",
                i_observacion = ObservacionRetiro,
            });
        }
        #endregion
    }
}
