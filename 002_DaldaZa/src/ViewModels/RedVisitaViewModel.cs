using System;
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
    /// Request for visitor-network access: visitor, date, hour, devices and comments.
    /// </summary>
    public class RedVisitaViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        private string _txtNombre;
        public string TxtNombre
        {
            get { return _txtNombre; }
            set
            {
                if (!Equals(_txtNombre, value))
                {
                    _txtNombre = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TxtNombre)));
                }
            }
        }
        private DateTime _fechaOcupa;
        public DateTime FechaOcupa
        {
            get { return _fechaOcupa; }
            set
            {
                if (!Equals(_fechaOcupa, value))
                {
                    _fechaOcupa = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FechaOcupa)));
                }
            }
        }
        private TimeSpan _horaOcupa;
        public TimeSpan HoraOcupa
        {
            get { return _horaOcupa; }
            set
            {
                if (!Equals(_horaOcupa, value))
                {
                    _horaOcupa = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraOcupa)));
                }
            }
        }
        /// <summary>
        /// Index of the picker "1".."3", so the number of devices is CantidadDisp + 1.
        /// </summary>
        private int _cantidadDisp;
        public int CantidadDisp
        {
            get { return _cantidadDisp; }
            set
            {
                if (!Equals(_cantidadDisp, value))
                {
                    _cantidadDisp = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CantidadDisp)));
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
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TxtComentarios)));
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
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
                }
            }
        }
        #endregion

        #region Constructors
        public RedVisitaViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        public ICommand EnviarSolicitudCommand
        {
            get { return new RelayCommand(EnviarSolicitud); }
        }
        /// <summary>
        /// Checks the visitor's name, then posts the request (operation "VIS") and goes back when it
        /// is saved; every exit path resets IsRunning.
        /// </summary>
        private async void EnviarSolicitud()
        {
            IsRunning = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                IsRunning = false;
                return;
            }
            var mainUser = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var mainParam = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            if (string.IsNullOrEmpty(TxtNombre))
            {
                await dialogService.ShowMessage("Error", "Debe ingresar el nombre de la persona.");
                IsRunning = false;
                return;
            }

            var solicitud = new ServiciosRed
            {
                i_operacion = "VIS",
                i_nombrePersona = TxtNombre,
                i_feha = FechaOcupa.ToString("yyyy/MM/dd"),
                i_hora = HoraOcupa,
                i_cantidadDispositivos = CantidadDisp + 1,
                i_Desripcion = TxtComentarios,
                Codigo = mainUser.CodigoEmpleado.ToString(),
                username = mainUser.UserName
            };

            var cadena = "/SolicitudesServicio/PostSP_SolicitudServiciosRed";

            var response = await apiService.PostSinList(mainParam.URLBase, "/api", cadena, mainUser.TokenType, mainUser.AccessToken, solicitud);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");
                IsRunning = false;
                return;
            }

            await dialogService.ShowMessage("Notificación", "El personal encargado ha recibido su solicitud, pronto se le atenderá ");
            IsRunning = false;
            await navigationService.Back();
        }
        #endregion
    }
}
