using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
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
        private void EnviarSolicitud()
        {
        }
        #endregion
    }
}
