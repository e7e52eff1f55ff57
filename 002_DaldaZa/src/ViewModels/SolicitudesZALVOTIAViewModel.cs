using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Requests to the cooperative: change of the contribution percentage and withdrawal.
    /// </summary>
    public class SolicitudesZALVOTIAViewModel : INotifyPropertyChanged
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
        private Xamarin.Forms.Color _alertColor;
        public Xamarin.Forms.Color AlertColor
        {
            get { return _alertColor; }
            set
            {
                if (!Equals(_alertColor, value))
                {
                    _alertColor = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AlertColor)));
                }
            }
        }
        private string _aportacionActualV;
        public string AportacionActualV
        {
            get { return _aportacionActualV; }
            set
            {
                if (!Equals(_aportacionActualV, value))
                {
                    _aportacionActualV = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AportacionActualV)));
                }
            }
        }
        private string _porcentajeAportacion;
        public string PorcentajeAportacion
        {
            get { return _porcentajeAportacion; }
            set
            {
                if (!Equals(_porcentajeAportacion, value))
                {
                    _porcentajeAportacion = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PorcentajeAportacion)));
                }
            }
        }
        private string _observacion;
        public string Observacion
        {
            get { return _observacion; }
            set
            {
                if (!Equals(_observacion, value))
                {
                    _observacion = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Observacion)));
                }
            }
        }
        private int _quincena;
        public int Quincena
        {
            get { return _quincena; }
            set
            {
                if (!Equals(_quincena, value))
                {
                    _quincena = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Quincena)));
                }
            }
        }
        private int _mes;
        public int Mes
        {
            get { return _mes; }
            set
            {
                if (!Equals(_mes, value))
                {
                    _mes = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Mes)));
                }
            }
        }
        private string _anioSel;
        public string anio
        {
            get { return _anioSel; }
            set
            {
                if (!Equals(_anioSel, value))
                {
                    _anioSel = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(anio)));
                }
            }
        }
        private bool _isIndicator;
        public bool IsIndicator
        {
            get { return _isIndicator; }
            set
            {
                if (!Equals(_isIndicator, value))
                {
                    _isIndicator = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                }
            }
        }
        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (!Equals(_isVisible, value))
                {
                    _isVisible = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));
                }
            }
        }
        private string _observacionRetiro;
        public string ObservacionRetiro
        {
            get { return _observacionRetiro; }
            set
            {
                if (!Equals(_observacionRetiro, value))
                {
                    _observacionRetiro = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ObservacionRetiro)));
                }
            }
        }
        private bool _isIndicator2;
        public bool IsIndicator2
        {
            get { return _isIndicator2; }
            set
            {
                if (!Equals(_isIndicator2, value))
                {
                    _isIndicator2 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsIndicator2)));
                }
            }
        }
        private bool _isVisible2;
        public bool IsVisible2
        {
            get { return _isVisible2; }
            set
            {
                if (!Equals(_isVisible2, value))
                {
                    _isVisible2 = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible2)));
                }
            }
        }
        #endregion

        #region Constructors
        public SolicitudesZALVOTIAViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        public ICommand SolicitudCambioCommand
        {
            get { return new RelayCommand(SolicitudCambio); }
        }
        public ICommand SolicitudRetiroCommand
        {
            get { return new RelayCommand(SolicitudRetiro); }
        }
        private void SolicitudCambio()
        {
        }
        private void SolicitudRetiro()
        {
        }
        #endregion
    }
}
