using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;
using Syncfusion.SfCalendar.XForms;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Vacation request, new ("add") or edited ("mod").
    /// </summary>
    public class SolicitudViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Attributes
        public string modo;
        public int idPermiso;
        public DateTime? fechaInicial;
        public DateTime? fechaFinal;
        public string estado;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        private int _oPCION;
        public int OPCION
        {
            get { return _oPCION; }
            set
            {
                if (!Equals(_oPCION, value))
                {
                    _oPCION = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OPCION)));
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
        private SelectionRange _selectedRange;
        public SelectionRange SelectedRange
        {
            get { return _selectedRange; }
            set
            {
                if (!Equals(_selectedRange, value))
                {
                    _selectedRange = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedRange)));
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
        private DateTime _fechaSalida;
        public DateTime FechaSalida
        {
            get { return _fechaSalida; }
            set
            {
                if (!Equals(_fechaSalida, value))
                {
                    _fechaSalida = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FechaSalida)));
                }
            }
        }
        private TimeSpan _horaSalida;
        public TimeSpan HoraSalida
        {
            get { return _horaSalida; }
            set
            {
                if (!Equals(_horaSalida, value))
                {
                    _horaSalida = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraSalida)));
                }
            }
        }
        private DateTime _fechaRegreso;
        public DateTime FechaRegreso
        {
            get { return _fechaRegreso; }
            set
            {
                if (!Equals(_fechaRegreso, value))
                {
                    _fechaRegreso = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FechaRegreso)));
                }
            }
        }
        private TimeSpan _horaRegreso;
        public TimeSpan HoraRegreso
        {
            get { return _horaRegreso; }
            set
            {
                if (!Equals(_horaRegreso, value))
                {
                    _horaRegreso = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraRegreso)));
                }
            }
        }
        private int _horaAlmuerzoFrec;
        public int HoraAlmuerzoFrec
        {
            get { return _horaAlmuerzoFrec; }
            set
            {
                if (!Equals(_horaAlmuerzoFrec, value))
                {
                    _horaAlmuerzoFrec = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAlmuerzoFrec)));
                }
            }
        }
        private int _tiempoAlmuerzoFrec;
        public int TiempoAlmuerzoFrec
        {
            get { return _tiempoAlmuerzoFrec; }
            set
            {
                if (!Equals(_tiempoAlmuerzoFrec, value))
                {
                    _tiempoAlmuerzoFrec = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TiempoAlmuerzoFrec)));
                }
            }
        }
        private string _txtobservaciones;
        public string Txtobservaciones
        {
            get { return _txtobservaciones; }
            set
            {
                if (!Equals(_txtobservaciones, value))
                {
                    _txtobservaciones = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Txtobservaciones)));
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
        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (!Equals(_isEnabled, value))
                {
                    _isEnabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
        }
        #endregion

        #region Constructors
        public SolicitudViewModel(string modo, int idPermiso, DateTime? fechaInicial, DateTime? fechaFinal, int? tipoPermiso, string estado, int? tipoFrecuencia, string horaAlmuerzo, double? tiempoAlmuerzo, string observaciones, string horaInicial, string horaFinal)
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.modo = modo;
            this.idPermiso = idPermiso;
            this.fechaInicial = fechaInicial;
            this.fechaFinal = fechaFinal;
            this.estado = estado;
        }
        #endregion

        #region Commands
        public ICommand GuardarCommand
        {
            get { return new RelayCommand(Guardar); }
        }
        private void Guardar()
        {
        }
        #endregion
    }
}
