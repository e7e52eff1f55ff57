/*
 * View model for a form that asks for mobile-network access. It binds brand, model and comment
 * text, an IsRunning flag and one send command. The send checks connectivity, reads the first
 * stored user and parameter rows, and validates through the virtual Revisar. It then builds the
 * body through the virtual Solicitud, adds the shared fields and posts it to the service-network
 * endpoint. RedVisitaViewModel overrides those two hooks, so this same send path carries its
 * visitor request.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Request for mobile-network access: brand, model and comments of the phone.
    /// </summary>
    public class RedMobileViemModel : INotifyPropertyChanged
    {
        #region Services
        /// <summary>
        /// Each view model creates its own service instances in the constructor and keeps them for
        /// its lifetime.
        /// </summary>
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No CallerMemberName here, so every setter in this class and in RedVisitaViewModel passes
        /// its name with nameof.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Properties
        private string _txtMarca;
        public string TxtMarca
        {
            get { return _txtMarca; }
            set
            {
                // Notification is raised only on a real change, so a binding writing back the same
                // value causes no further event.
                if (!Equals(_txtMarca, value))
                {
                    _txtMarca = value;
                    OnPropertyChanged(nameof(TxtMarca));
                }
            }
        }
        private string _txtModelo;
        public string TxtModelo
        {
            get { return _txtModelo; }
            set
            {
                if (!Equals(_txtModelo, value))
                {
                    _txtModelo = value;
                    OnPropertyChanged(nameof(TxtModelo));
                }
            }
        }
        private string _txtComentarios;
        public string TxtComentarios
        {
            get { return _txtComentarios; }
            set
            {
                if (!Equals(_txtComentarios, value))
                {
                    _txtComentarios = value;
                    OnPropertyChanged(nameof(TxtComentarios));
                }
            }
        }
        private bool _isRunning;
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                if (!Equals(_isRunning, value))
                {
                    _isRunning = value;
                    OnPropertyChanged(nameof(IsRunning));
                }
            }
        }
        #endregion

        #region Constructors
        public RedMobileViemModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read returns a new RelayCommand with no CanExecute, so the command's enabled state
        /// does not follow IsRunning.
        /// </summary>
        public ICommand EnviarSolicitudCommand
        {
            get { return new RelayCommand(EnviarSolicitud); }
        }
        /// <summary>
        /// Checks the fields, then posts the request (operation "MOB", or "VIS" for a visitor) and
        /// goes back when it is saved; every exit path resets IsRunning.
        /// </summary>
        private async void EnviarSolicitud()
        {
            // Raised before the connectivity check so the flag covers the whole sequence,
            // including the dialogs.
            IsRunning = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                IsRunning = false;
                return;
            }
            // Only the first row of each table is used: the user row supplies the code, name and
            // token, and the parameter row supplies the base URL.
            var mainUser = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var mainParam = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Runs through the virtual hook, so a subclass replaces the whole rule, not just adds
            // to it.
            var error = Revisar();
            if (error != null)
            {
                await dialogService.ShowMessage("Error", error);
                IsRunning = false;
                return;
            }

            // The subclass hook supplies only the operation-specific fields; the comments,
            // employee code (as text) and user name are filled in here for every variant.
            var solicitud = Solicitud();
            solicitud.i_Desripcion = TxtComentarios;
            solicitud.Codigo = mainUser.CodigoEmpleado.ToString();
            solicitud.username = mainUser.UserName;

            var cadena = "/SolicitudesServicio/PostSP_SolicitudServiciosRed";

            // The call uses the base URL, the "/api" prefix, the route and the stored token type
            // and token. Only IsSuccess is read, and a failure shows fixed text rather than the
            // server's message.
            var response = await apiService.PostSinList(mainParam.URLBase, "/api", cadena, mainUser.TokenType, mainUser.AccessToken, solicitud);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");
                IsRunning = false;
                return;
            }

            // Navigation back happens only on the success path, after this message has been
            // awaited.
            await dialogService.ShowMessage("Notificación", "El personal encargado ha recibido su solicitud, pronto se le atenderá ");
            IsRunning = false;
            await navigationService.Back();
        }

        /// <summary>
        /// The text of the first field missing, or null.
        /// </summary>
        protected virtual string Revisar()
        {
            // Brand is checked before model, so when both are empty only the brand message
            // appears. Comments are optional, and whitespace-only text passes because only null
            // and empty are rejected.
            if (string.IsNullOrEmpty(TxtMarca))
            {
                return "Debe ingresar la marca del dispositivo.";
            }
            if (string.IsNullOrEmpty(TxtModelo))
            {
                return "Debe ingresar el modelo del dispositivo.";
            }
            return null;
        }

        /// <summary>
        /// Only the operation and device fields are set here; EnviarSolicitud fills in the
        /// description, code and user name afterwards.
        /// </summary>
        protected virtual ServiciosRed Solicitud()
        {
            return new ServiciosRed
            {
                i_operacion = "MOB",
                i_marcaTel = TxtMarca,
                i_modelo = TxtModelo
            };
        }
        #endregion
    }
}
