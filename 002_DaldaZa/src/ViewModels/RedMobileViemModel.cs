using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Request for mobile-network access: brand, model and comments of the phone.
    /// </summary>
    public class RedMobileViemModel : INotifyPropertyChanged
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
        private string _txtMarca;
        public string TxtMarca
        {
            get { return _txtMarca; }
            set
            {
                if (!Equals(_txtMarca, value))
                {
                    _txtMarca = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TxtMarca)));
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
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TxtModelo)));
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
        public RedMobileViemModel()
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
