/*
 * View model for the vacation request page, and the base of the permit page. The constructor turns
 * the stored request's values, or nulls for a new one, into bindable state. That covers the mode
 * from the frequency, dates, hours parsed from text, and the lunch hour and length mapped to
 * picker indexes. Guardar checks connectivity and the current mode's input, builds a SolicitudRH,
 * and lets Completar add fields or reject. It then posts with the indicator on and the controls
 * off, refreshes the history list held by MainViewModel and goes back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Services;
using Syncfusion.SfCalendar.XForms;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Vacation request, new ("add") or edited ("mod"): whole days on the calendar (OPCION 0) or
    /// dates and hours with the lunch break (OPCION 1). Only a request in state "I" can be saved.
    /// </summary>
    public class SolicitudViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Attributes
        /// <summary>
        /// Set only in the constructor; modo is sent unchanged as i_operacion.
        /// </summary>
        public string modo;
        public int idPermiso;
        public DateTime? fechaInicial;
        public DateTime? fechaFinal;
        public string estado;
        /// <summary>
        /// Sent as i_TipoPermiso unless Completar replaces it.
        /// </summary>
        protected int? tipoPermiso;
        /// <summary>
        /// The items of the page's lunch pickers, in their order.
        /// </summary>
        static readonly string[] horasAlmuerzo = { "10:00 AM", "10:30 AM", "11:00 AM", "11:30 AM", "12:00 PM", "12:30 PM" };
        /// <summary>
        /// Lunch lengths in picker order. They are decimals so that the stored double converts to
        /// an exact match in the constructor.
        /// </summary>
        static readonly decimal[] tiemposAlmuerzo = { 1m, 1.5m };
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name when a setter calls this with no argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Properties
        private int _oPCION;
        /// <summary>
        /// 0 shows the calendar, 1 the dates and hours.
        /// </summary>
        public int OPCION
        {
            get { return _oPCION; }
            set
            {
                // Both flags follow the value, so 0 shows only the calendar and 1 shows only dates
                // and hours; any other value hides both.
                if (!Equals(_oPCION, value))
                {
                    _oPCION = value;
                    OnPropertyChanged();
                    IsVisible = value == 0;
                    IsVisible2 = value == 1;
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
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Null until days are picked on the calendar, and required when OPCION is 0. The
        /// constructor does not fill it from fechaInicial.
        /// </summary>
        private SelectionRange _selectedRange;
        public SelectionRange SelectedRange
        {
            get { return _selectedRange; }
            set
            {
                if (!Equals(_selectedRange, value))
                {
                    _selectedRange = value;
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Index into horasAlmuerzo; -1 when no listed hour matches.
        /// </summary>
        private int _horaAlmuerzoFrec;
        public int HoraAlmuerzoFrec
        {
            get { return _horaAlmuerzoFrec; }
            set
            {
                if (!Equals(_horaAlmuerzoFrec, value))
                {
                    _horaAlmuerzoFrec = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Index into tiemposAlmuerzo; -1 when no listed length matches.
        /// </summary>
        private int _tiempoAlmuerzoFrec;
        public int TiempoAlmuerzoFrec
        {
            get { return _tiempoAlmuerzoFrec; }
            set
            {
                if (!Equals(_tiempoAlmuerzoFrec, value))
                {
                    _tiempoAlmuerzoFrec = value;
                    OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// True only while the post is in progress.
        /// </summary>
        private bool _isIndicator;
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
        /// <summary>
        /// Starts true only for state "I" and is switched off for the duration of the post.
        /// </summary>
        private bool _isEnabled;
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
            this.tipoPermiso = tipoPermiso;

            // Set through the backing field and the flags set explicitly. For a value of 0 the
            // setter would see no change and leave both flags false.
            _oPCION = tipoFrecuencia ?? 0;
            IsVisible = _oPCION == 0;
            IsVisible2 = _oPCION == 1;
            // Time of day is dropped; a null date becomes today.
            FechaSalida = fechaInicial?.Date ?? DateTime.Today;
            FechaRegreso = fechaFinal?.Date ?? DateTime.Today;
            // Parsing into the backing fields bypasses the setters, so no notification is raised.
            // Text such as "14:30" gives 14 h 30 min, while null or unparsable text leaves
            // TimeSpan.Zero.
            TimeSpan.TryParse(horaInicial, out _horaSalida);
            TimeSpan.TryParse(horaFinal, out _horaRegreso);
            // "11:00 AM" maps to index 2; null or unlisted text maps to -1.
            HoraAlmuerzoFrec = Array.IndexOf(horasAlmuerzo, horaAlmuerzo);
            // A stored 1.5 becomes 1.5m and index 1. A null becomes 0 and index -1, as does any
            // length not in the list.
            TiempoAlmuerzoFrec = Array.IndexOf(tiemposAlmuerzo, (decimal)(tiempoAlmuerzo ?? 0));
            Txtobservaciones = observaciones;
            // Any other state, including null, leaves the page read-only.
            IsEnabled = estado == "I";
        }
        #endregion

        #region Methods
        /// <summary>
        /// The permit page adds its own fields here. Returns the text of the first mistake, or null.
        /// </summary>
        protected virtual string Completar(SolicitudRH solicitud)
        {
            return null;
        }
        #endregion

        #region Commands
        public ICommand GuardarCommand
        {
            // Each read returns a new RelayCommand with no CanExecute.
            get { return new RelayCommand(Guardar); }
        }

        /// <summary>
        /// Posts the request to the RRHH requests endpoint ("add" or "mod"), then goes back to the
        /// history, which is loaded again.
        /// </summary>
        private async void Guardar()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // In calendar mode a range must be picked, because the body reads its start and end
            // below.
            if (OPCION == 0 && SelectedRange == null)
            {
                await dialogService.ShowMessage("Advertencia", "Seleccione en el calendario los días de la solicitud.");
                return;
            }
            // Date and time are combined before comparing. Leaving one day at 08:00 and returning
            // the same day at 12:00 passes; an equal or earlier return is rejected.
            if (OPCION == 1 && FechaRegreso.Date + HoraRegreso <= FechaSalida.Date + HoraSalida)
            {
                await dialogService.ShowMessage("Advertencia", "La fecha y hora de regreso deben ser posteriores a las de salida.");
                return;
            }

            // Only the first stored user and parameter rows are read; they give the employee code,
            // token and base URL.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Activity 1 is the default that Completar may overwrite. The dates come from the
            // calendar range in mode 0 and from the date pickers in mode 1.
            var solicitud = new SolicitudRH
            {
                i_operacion = modo,
                i_actividad = 1,
                i_idPermiso = idPermiso,
                i_codigoEmpleado = user.CodigoEmpleado,
                i_TipoPermiso = tipoPermiso,
                i_TipoFrecuencia = OPCION,
                i_fechaInicial = OPCION == 0 ? SelectedRange.StartDate : FechaSalida.Date,
                i_fechaFinal = OPCION == 0 ? SelectedRange.EndDate : FechaRegreso.Date,
                i_observaciones = Txtobservaciones,
            };
            // Hours and lunch are sent only in mode 1; in mode 0 they stay unset.
            if (OPCION == 1)
            {
                solicitud.i_HoraInicial = HoraSalida;
                solicitud.i_HoraFinal = HoraRegreso;
                // A -1 index becomes null, so the arrays are read only at valid positions.
                solicitud.i_HoraAlmuerzo = HoraAlmuerzoFrec >= 0 ? horasAlmuerzo[HoraAlmuerzoFrec] : null;
                solicitud.i_TiempoAlmuerzo = TiempoAlmuerzoFrec >= 0 ? tiemposAlmuerzo[TiempoAlmuerzoFrec] : (decimal?)null;
            }
            // Runs after the base body is complete, so the hook can overwrite any field. It runs
            // before the indicator is raised, so a rejection leaves the page as it was.
            var error = Completar(solicitud);
            if (error != null)
            {
                await dialogService.ShowMessage("Advertencia", error);
                return;
            }

            // Controls are disabled during the post and both flags are restored before the result
            // is checked, so a failure leaves the page editable.
            IsIndicator = true;
            IsEnabled = false;
            var response = await apiService.PostSinList(parameter.URLBase, "/api",
                "/EmpleadosC/RRHH/API_RRHH_spu_SolicitudesRRHH", user.TokenType, user.AccessToken, solicitud);
            IsIndicator = false;
            IsEnabled = true;
            if (!response.IsSuccess)
            {
                // Unlike other failures here, the server's own message is shown.
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            await dialogService.ShowMessage("Notificación", "Solicitud guardada con éxito.");
            // The history is refreshed before going back so it lists the saved request; the null
            // check covers a history view model that was never created.
            MainViewModel.GetInstance().HistPermVac?.Refresh();
            await navigationService.Back();
        }
        #endregion
    }
}
