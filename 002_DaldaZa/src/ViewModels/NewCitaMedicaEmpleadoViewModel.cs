/*
 * Drives the clinic booking screen. On creation it asks the API for the employee's active
 * appointment. Each change of FechaReservarCita fetches that day's free hours into NUEVACITA, from
 * which the user picks SelectedJob. GuardarCita posts the chosen hour and CancelarCita posts the
 * cancellation of citaActiva; after either succeeds, both loads run again. Every call reads the
 * first stored user and parameter rows from DataSQLite for the base address, employee code and
 * bearer token. The loading methods are async void, so callers start them without waiting, and
 * their results arrive through property change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Booking of a clinic appointment: the free hours of the chosen date and the active appointment,
    /// which can be cancelled.
    /// </summary>
    public class NewCitaMedicaEmpleadoViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        #endregion

        #region Attributes
        /// <summary>
        /// Last appointment returned by a successful LoadCitaActiva, null when there is none;
        /// CancelarCita sends its Cita as the id to cancel.
        /// </summary>
        private CitaActiva citaActiva;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters below pass
        /// nothing.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Properties
        private bool _isIndicator;
        /// <summary>
        /// Busy flag that is true only while the API call of LoadCitaActiva, GuardarCita or
        /// CancelarCita is in flight; LoadHorasDisponibles does not set it.
        /// </summary>
        public bool IsIndicator
        {
            get { return _isIndicator; }
            set
            {
                if (!Equals(_isIndicator, value))
                {
                    _isIndicator = value;
                    OnPropertyChanged();
                }
            }
        }
        private bool _isVisible;
        /// <summary>
        /// Turned on once the active appointment has loaded successfully, and never turned off in
        /// this class.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (!Equals(_isVisible, value))
                {
                    _isVisible = value;
                    OnPropertyChanged();
                }
            }
        }
        private DateTime _fechaReservarCita;
        /// <summary>
        /// Set by the page's date picker; each new date loads its free hours.
        /// </summary>
        public DateTime FechaReservarCita
        {
            get { return _fechaReservarCita; }
            set
            {
                // Setting the same date again neither notifies nor reloads the hours.
                if (!Equals(_fechaReservarCita, value))
                {
                    _fechaReservarCita = value;
                    OnPropertyChanged();
                    // Runs without being awaited, so the setter returns before the hours arrive.
                    LoadHorasDisponibles();
                }
            }
        }
        /// <summary>
        /// Free hours of FechaReservarCita. The instance is kept and refilled, so the bound list
        /// sees Clear and Add notifications.
        /// </summary>
        public ObservableCollection<NewCitaMedicaEmpleadoItemViewModel> NUEVACITA { get; set; }

        private NewCitaMedicaEmpleadoItemViewModel _selectedJob;
        public NewCitaMedicaEmpleadoItemViewModel SelectedJob
        {
            get { return _selectedJob; }
            set
            {
                if (!Equals(_selectedJob, value))
                {
                    _selectedJob = value;
                    OnPropertyChanged();
                }
            }
        }
        private bool _isEnabled;
        /// <summary>
        /// True only when there is no active appointment, so booking is blocked while one exists.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (!Equals(_isEnabled, value))
                {
                    _isEnabled = value;
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Constructors
        public NewCitaMedicaEmpleadoViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            NUEVACITA = new ObservableCollection<NewCitaMedicaEmpleadoItemViewModel>();
            // Started without awaiting; the hour list stays empty until a date is set.
            LoadCitaActiva();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The employee's active appointment: while there is one it is shown with its cancel button
        /// and no other can be booked.
        /// </summary>
        private async void LoadCitaActiva()
        {
            // Without a connection only the message is shown, and all flags keep their previous
            // values.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            IsIndicator = true;
            // The first stored user and parameter rows are taken as the session, supplying the
            // employee code, token and base address.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var response = await apiService.GetSinList<CitaActiva>(parameter.URLBase, "/api",
                $"/Clinica_Empleado/GetCitaActiva_Empleado?id={user.CodigoEmpleado}", user.TokenType, user.AccessToken);
            IsIndicator = false;
            // On failure the indicator is already off, but the appointment fields keep their
            // previous values.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            citaActiva = (CitaActiva)response.Result;
            // All three flags follow from one null test. With an appointment, the block and alert
            // show and booking is disabled; without one, the alert text is empty and booking is
            // enabled.
            IsVisibleCita = citaActiva != null;
            CitaAlerta = citaActiva != null ? "Usted tiene una cita médica programada." : "";
            IsEnabled = citaActiva == null;
            IsVisible = true;
        }

        private async void LoadHorasDisponibles()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The date goes into the query as yyyy-MM-dd; the time part of FechaReservarCita is
            // not sent.
            var response = await apiService.Get<HorasDisponibles>(parameter.URLBase, "/api",
                $"/Clinica_Empleado/GetHorasDisponibles_Empleado?fecha={FechaReservarCita:yyyy-MM-dd}", user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            // The selection is cleared before the list is emptied, so it never points at an hour
            // that is no longer listed.
            SelectedJob = null;
            NUEVACITA.Clear();
            foreach (var hora in (List<HorasDisponibles>)response.Result)
            {
                NUEVACITA.Add(new NewCitaMedicaEmpleadoItemViewModel
                {
                    UniqueID = hora.UniqueID,
                    FechaInicio = hora.FechaInicio,
                });
            }
        }
        #endregion

        #region Commands
        public ICommand GuardarCitaCommand
        {
            // Each read of the property builds a new RelayCommand. Both commands can always
            // execute, and the checks happen inside the handlers.
            get { return new RelayCommand(GuardarCita); }
        }
        public ICommand CancelarCitaCommand
        {
            get { return new RelayCommand(CancelarCita); }
        }

        private async void GuardarCita()
        {
            // Nothing is sent until an hour is chosen from NUEVACITA.
            if (SelectedJob == null)
            {
                await dialogService.ShowMessage("Advertencia", "Seleccione la hora de la cita.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Only the start time of the chosen hour is sent, marked as programmed, with the
            // employee code and user name.
            var cita = new NewCita
            {
                inicio = SelectedJob.FechaInicio,
                programada = true,
                userID = user.CodigoEmpleado,
                usuario = user.UserName,
            };

            IsIndicator = true;
            var response = await apiService.PostSinList(parameter.URLBase, "/api",
                "/Clinica_Empleado/PostNuevaCita_Empleado", user.TokenType, user.AccessToken, cita);
            IsIndicator = false;
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            await dialogService.ShowMessage("Notificación", "Cita registrada con éxito.");
            // Both reloads start at once without awaiting each other. The first refreshes the
            // appointment flags, and the second refreshes the hours for the same date.
            LoadCitaActiva();
            LoadHorasDisponibles();
        }

        private async void CancelarCita()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // The cancellation is identified by citaActiva.Cita and carries the current user's
            // code and name.
            var cancelar = new CancelarCita
            {
                uniqueID = citaActiva.Cita,
                userID = user.CodigoEmpleado,
                usuarioModificador = user.UserName,
            };

            IsIndicator = true;
            var response = await apiService.PostSinList(parameter.URLBase, "/api",
                "/Clinica_Empleado/PostCancelarCita_Empleado", user.TokenType, user.AccessToken, cancelar);
            IsIndicator = false;
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            await dialogService.ShowMessage("Notificación", "Cita cancelada con éxito.");
            // Reloading after the cancellation brings the flags and hour list back in line with
            // the server's new state.
            LoadCitaActiva();
            LoadHorasDisponibles();
        }
        #endregion
    }
}
