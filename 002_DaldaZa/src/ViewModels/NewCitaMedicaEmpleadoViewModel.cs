using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Booking of a clinic appointment: the free hours of the chosen date and the active appointment.
    /// </summary>
    public class NewCitaMedicaEmpleadoViewModel : INotifyPropertyChanged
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
        private DateTime _fechaReservarCita;
        public DateTime FechaReservarCita
        {
            get { return _fechaReservarCita; }
            set
            {
                if (!Equals(_fechaReservarCita, value))
                {
                    _fechaReservarCita = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FechaReservarCita)));
                }
            }
        }
        private ObservableCollection<NewCitaMedicaEmpleadoItemViewModel> _nUEVACITA;
        public ObservableCollection<NewCitaMedicaEmpleadoItemViewModel> NUEVACITA
        {
            get { return _nUEVACITA; }
            set
            {
                if (!Equals(_nUEVACITA, value))
                {
                    _nUEVACITA = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NUEVACITA)));
                }
            }
        }
        private NewCitaMedicaEmpleadoItemViewModel _selectedJob;
        public NewCitaMedicaEmpleadoItemViewModel SelectedJob
        {
            get { return _selectedJob; }
            set
            {
                if (!Equals(_selectedJob, value))
                {
                    _selectedJob = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedJob)));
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
        private string _citaAlerta;
        public string CitaAlerta
        {
            get { return _citaAlerta; }
            set
            {
                if (!Equals(_citaAlerta, value))
                {
                    _citaAlerta = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CitaAlerta)));
                }
            }
        }
        private bool _isVisibleCita;
        public bool IsVisibleCita
        {
            get { return _isVisibleCita; }
            set
            {
                if (!Equals(_isVisibleCita, value))
                {
                    _isVisibleCita = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleCita)));
                }
            }
        }
        #endregion

        #region Constructors
        public NewCitaMedicaEmpleadoViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
        }
        #endregion

        #region Commands
        public ICommand GuardarCitaCommand
        {
            get { return new RelayCommand(GuardarCita); }
        }
        public ICommand CancelarCitaCommand
        {
            get { return new RelayCommand(CancelarCita); }
        }
        private void GuardarCita()
        {
        }
        private void CancelarCita()
        {
        }
        #endregion
    }
}
