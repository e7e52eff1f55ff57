/*
 * Loads and shows one employee's pay slip for a chosen month, year and planilla. Changing mes or
 * anio fetches the list of planillas for that month from the API and clears the selection. The
 * user then picks one, and FiltroFecha or Refresh fetch the slip lines. ReloadBoletaIndividual
 * copies those lines into BOLETAINDIVIDUAL and works out the income, deduction and net totals. mes
 * holds a zero-based month, so every request adds one to it. Each request reads the first stored
 * user and parameter rows for the token and base URL, and the loads are async void, so callers go
 * on before the responses arrive.
 */
using System;
using System.Windows.Input;
using DaldaZa.Services;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaldaZa.Models;
using Plugin.Connectivity;
using System.Linq;
using DaldaZa.Data;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using DaldaZa.Classes;
using DaldaZa.Models.RRHH;
using DaldaZa.ViewModels.RRHH;
using System.Windows;
using System.Runtime.CompilerServices;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// The bool and string properties with explicit setters raise PropertyChanged only when the
    /// value really changes, so assigning the same value again notifies nobody.
    /// </summary>
    public class BoletaPagoIndividualViewModel : INotifyPropertyChanged
    {
        #region Servicios
        /// <summary>
        /// Created once in the constructor and kept for the life of the view model.
        /// </summary>
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        /// <summary>
        /// Backing fields for IsRefreshing, IsIndicator and IsVisible. LoadBoleta turns the
        /// indicator off on any response and makes the content visible only on success.
        /// </summary>
        private bool isRefreshing;
        private bool isIndicator;
        private bool isVisible;

        #region Evento
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Propiedades
        /// <summary>
        /// Rebuilt by ReloadBoletaIndividual with one item per slip line returned by the API.
        /// </summary>
        public ObservableCollection<BoletaPagoIndividualItemViewModel> BOLETAINDIVIDUAL { get; set; }
        public ObservableCollection<BoletaPagoIndividualItemViewModel> BOLETAINDIVIDUALResumen { get; set; }
        /// <summary>
        /// Planillas for the current mes and anio, rebuilt in place by ReloadPlanillas.
        /// </summary>
        public ObservableCollection<PlanillaDetalleItemViewModel> PLanillasRRHH { get; set; }

        /// <summary>
        /// Both LoadBoleta and Refresh set this back to false.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return this.isRefreshing;
            }
            set
            {
                if (this.isRefreshing != value)
                {
                    this.isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
        }

        /// <summary>
        /// Zero-based month behind mes. Writing this public field directly skips both the planilla
        /// reload and the notification.
        /// </summary>
        public string mesP;
        private string anioP;

        private string fechaIni;
        private string fechafin;
        private string fechaboleta;
        private string totalRes;
        private string tas;
        private string sueldo;
        private string totalResDolares;
        private string totalIngresos;
        private string totalIngresosDolares;
        private string totaldescDolares;
        private string totaldesc;
        private string _nombreplanilla;
        /// <summary>
        /// Backing field for SelectedPLanillas.
        /// </summary>
        private Planillas tplanillas;
        private string moneda = "";
        public bool IsIndicator
        {
            get => this.isIndicator;
            set
            {
                if (this.isIndicator != value)
                {
                    this.isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsIndicator"));
                    }
                }
            }
        }
        public bool IsVisible
        {
            get => this.isVisible;
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }
                }
            }
        }
        /// <summary>
        /// Month as zero-based text, for example "0" for January. Once both month and year are
        /// non-empty, the setter turns it into a one-based month and reloads the planillas, so mes
        /// "2" requests month 3 of anio. int.Parse throws for text that is not an integer.
        /// </summary>
        public string mes { 
            get => mesP;
            set {
                if (mesP != value)
                {
                    mesP = value;
                    if (!string.IsNullOrEmpty(anio) && !string.IsNullOrEmpty(mesP)) {
                        LoadPlanillas((int.Parse(mesP)+1).ToString(),anio);
                    }
                    OnPropertyChanged("mes");
                } 
            } 
        }
        /// <summary>
        /// Same rule as mes: once both are non-empty, a new year reloads the planillas for mes + 1.
        /// The constructor sets anio while mes is still null, so this setter does not load at that
        /// point.
        /// </summary>
        public string anio {
            get => anioP;
            set
            {
                if (anioP != value)
                {
                    anioP = value;
                    if (!string.IsNullOrEmpty(mes) && !string.IsNullOrEmpty(anioP))
                    {
                        LoadPlanillas((int.Parse(mes) + 1).ToString(), anioP);
                    }
                    OnPropertyChanged("anio");
                }
            }
        }
        /// <summary>
        /// Title of the shown slip. FiltroFecha sets it to the chosen planilla's DESCRIPCION, and
        /// the constructor sets it to the show-all label.
        /// </summary>
        public string NombrePlanilla {
            get => this._nombreplanilla;
            set {
                if (this._nombreplanilla != value)
                {
                    this._nombreplanilla = value;
                    OnPropertyChanged("NombrePlanilla");
                }
            }
        }
        /// <summary>
        /// One-based month text, used only by the constructor for the first slip request. It raises
        /// no PropertyChanged.
        /// </summary>
        public string month { get; set; }
        public string quincena { get; set; }
        public string quin { get; set; }
        public string FECHAINICIO {
            get => fechaIni;
            set {
                if (fechaIni != value) {
                    fechaIni = value;
                    OnPropertyChanged("FECHAINICIO");
                } 
            }
        }
        public string FECHAFIN { 
            get => this.fechafin;
            set {
                if (this.fechafin != value) { 
                    this.fechafin = value;
                    OnPropertyChanged("FECHAFIN");
                } 
            } 
        }
        public string FECHABOLETA { 
            get => this.fechaboleta;
            set { 
                if (this.fechaboleta != value) {
                    this.fechaboleta = value;
                    OnPropertyChanged("FECHABOLETA");
                } 
            } 
        }
        /// <summary>
        /// Net amount, taken from the slip line with Codigo "99999" rather than computed. It stays
        /// "0.00" when no such line exists.
        /// </summary>
        public string TOTALRES {
            get => this.totalRes;
            set {
                if (this.totalRes != value) {
                    this.totalRes = value;
                    OnPropertyChanged("TOTALRES");
                } 
            }
        }
        public string TOTALRESDOLARES
        {
            get => this.totalResDolares;
            set
            {
                if (this.totalResDolares != value)
                {
                    this.totalResDolares = value;
                    OnPropertyChanged("TOTALRESDOLARES");
                }
            }
        }
        /// <summary>
        /// Running sum of Lempiras over the lines whose Tipo is "Ingresos", stored as N-formatted
        /// text.
        /// </summary>
        public string TOTALINGRESO {
            get => this.totalIngresos;
            set { 
                if (this.totalIngresos != value) {
                    this.totalIngresos = value;
                    OnPropertyChanged("TOTALINGRESO");
                } 
            } 
        }
        public string TOTALINGRESODOLARES {
            get => this.totalIngresosDolares;
            set {
                if (this.totalIngresosDolares != value) {
                    this.totalIngresosDolares = value;
                    OnPropertyChanged("TOTALINGRESODOLARES");
                } 
            } 
        }
        public string TOTALDESCUENTO { 
            get => this.totaldesc;
            set {
                if (this.totaldesc != value) {
                    this.totaldesc = value;
                    OnPropertyChanged("TOTALDESCUENTO");
                } 
            } 
        }
        public string TOTALDESCUENTODOLARES { 
            get => this.totaldescDolares;
            set {
                if (this.totaldescDolares != value) {
                    this.totaldescDolares = value;
                    OnPropertyChanged("TOTALDESCUENTODOLARES");
                } 
            } 
        }
        public string TASA {
            get => this.tas;
            set {
                if (this.tas != value)  {
                    this.tas = value;
                    OnPropertyChanged("TASA");
                } 
            } 
        }
        /// <summary>
        /// Shows the currency code and the salary of the last slip line read.
        /// </summary>
        public string SUELDOMENSUAL {
            get => this.sueldo;
            set {
                if (this.sueldo != value) {
                    this.sueldo = value;
                    OnPropertyChanged("SUELDOMENSUAL");
                } 
            } 
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Sets anio before mes so that only the mes assignment triggers a planilla load. It then
        /// fetches the current month's slip with quincena code "0".
        /// </summary>
        public BoletaPagoIndividualViewModel()
        {
            this.IsIndicator = false;
            IsVisible = false;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            PLanillasRRHH = new ObservableCollection<PlanillaDetalleItemViewModel>();
            BOLETAINDIVIDUAL = new ObservableCollection<BoletaPagoIndividualItemViewModel>();
            BOLETAINDIVIDUALResumen = new ObservableCollection<BoletaPagoIndividualItemViewModel>();
            var todayMonth = DateTime.Today;
            // mes is still null here, so the anio setter does not load.
            this.anio = todayMonth.Year.ToString();
            var temp = todayMonth.Month.ToString();
            // Stores the zero-based month: in March temp is "3" and mes becomes "2". With both
            // values now set, the mes setter requests the planillas for month 3.
            this.mes = (int.Parse(temp) - 1).ToString();
            this.month = int.Parse(temp).ToString();
            // Requests the planillas for the one-based month with the same values the mes setter
            // just used.
            this.LoadPlanillas(temp,this.anio);
            // No planilla is selected yet, so "0" is passed as the quincena code. Both loads are
            // async void, and the constructor returns before either finishes.
            LoadBoleta(this.month,"0",this.anio);
            this.NombrePlanilla = "--MOSTRAR TODAS--";
        }
        #endregion

        #region Sobrecarga de Evento
        /// <summary>
        /// Copies the handler into a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave a null delegate. CallerMemberName fills in the name when
        /// a setter calls this without an argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Métodos asíncronos
        /// <summary>
        /// Fetches the planillas open to the stored employee for the one-based i_mes and i_anio and
        /// passes them to ReloadPlanillas. When offline or when the response fails, it shows a
        /// message and leaves the current list as it is.
        /// </summary>
        private async void LoadPlanillas(string i_mes, string i_anio)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error",
                    "Revisa tú conexión a Internet.");
                return;
            }

            // Takes the first stored user and parameter rows. With none stored, FirstOrDefault
            // returns null and building the URL throws.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var url = $"/EmpleadosC/RRHH/API_RRHH_tipos_planilla?codigoEmpleado={user.CodigoEmpleado}&mes={i_mes}&anio={i_anio}";

            var response = await apiService.Get<Planillas>(
            parameter.URLBase,
            "/api",
            url,
            user.TokenType,
            user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación",
                    "Los datos no fueron encontrados, cargue nuevamente la pagína");
                return;
            }
            // The result is cast to List<Planillas>; any other result type throws
            // InvalidCastException here.
            ReloadPlanillas((List<Planillas>)response.Result);
        }
        /// <summary>
        /// Loads the slip for the selected planilla in month mes + 1 of anio, hiding the content
        /// and showing the indicator until LoadBoleta finishes. NombrePlanilla changes at once,
        /// before the response arrives, because LoadBoleta is not awaited.
        /// </summary>
        public async void FiltroFecha()
        {
            if (this.SelectedPLanillas != null)
            {
                IsVisible = false;
                IsIndicator = true;
                LoadBoleta(string.Format("{0}", int.Parse(this.mes) + 1), this.SelectedPLanillas.PPL_CODPLA, this.anio);
                this.NombrePlanilla = this.SelectedPLanillas.DESCRIPCION;
            }
            else
            {
                await dialogService.ShowMessage("Notificación",
                "Selecciona una quincena para ver tu boleta");
            }
        }
        /// <summary>
        /// Fetches the slip lines for the employee, one-based MES, planilla code QUINCE and ANIO.
        /// On success it rebuilds the lines and totals and shows the content. On failure it shows
        /// the API message and hides the indicator, but IsVisible keeps its value, so after
        /// FiltroFecha the content stays hidden.
        /// </summary>
        private async void LoadBoleta(string MES, string QUINCE,string ANIO)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var url = $"/EmpleadosC/RRHH/API_RRHH_rpe_planilla_individual?codigoEmpleado={user.CodigoEmpleado}&mes={MES}&quincena={QUINCE}&anio={ANIO}";
            var response = await apiService.Get<BoletaPago>(
            parameter.URLBase,
            "/api",
            url,
            user.TokenType,
            user.AccessToken);
            // Cleared as soon as a response arrives, whether or not it succeeded.
            this.IsRefreshing = false;
            var password = user.Password;
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage(
                    "Error",
                    response.Message);
                IsIndicator = false;
                return;
            }
            // Needs the result to be a List<BoletaPago>, like the cast in LoadPlanillas.
            ReloadBoletaIndividual((List<BoletaPago>)response.Result);
            IsIndicator = false;
            IsVisible = true;
        }
        #endregion Métodos asíncronos

        #region Comandos
        /// <summary>
        /// A new RelayCommand is built each time the property is read. Neither command passes a
        /// CanExecute, so both are always enabled.
        /// </summary>
        public ICommand FiltroFechaCommand {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(FiltroFecha);
            }
        }
        public ICommand RefreshCommand {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(Refresh);
            }
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Selecting a planilla copies its PPL_CODPLA into PPLCODPLA. Setting null, as
        /// ReloadPlanillas does, leaves the old code in PPLCODPLA. FiltroFecha and Refresh read the
        /// selection itself, not that field.
        /// </summary>
        public Planillas SelectedPLanillas
        {
            get => this.tplanillas;
            set
            {
                if (this.tplanillas != value)
                {
                    this.tplanillas = value;
                    OnPropertyChanged();
                    if (this.tplanillas != null)
                    {
                        PPLCODPLA = this.SelectedPLanillas.PPL_CODPLA;
                    }
                }
            }
        }
        /// <summary>
        /// Refills the same ObservableCollection so bindings see the Clear and Add notifications.
        /// It then clears the selection, so a planilla from the previous month cannot be sent with
        /// the new month.
        /// </summary>
        private void ReloadPlanillas(List<Planillas> result)
        {
            PLanillasRRHH.Clear();
            foreach (var planillas in result)
            {
                PLanillasRRHH.Add(new PlanillaDetalleItemViewModel
                {
                    DESCRIPCION = planillas.DESCRIPCION,
                    Planilla = planillas.Planilla,
                    PPL_CODPLA = planillas.PPL_CODPLA,
                    PPL_CODTPL = planillas.PPL_CODTPL,
                });
            }
            this.SelectedPLanillas = null;
        }



        /// <summary>
        /// Reloads the slip for the current selection, or asks the user to pick one. LoadBoleta is
        /// async void, so IsRefreshing goes back to false here before the response arrives.
        /// </summary>
        private async void Refresh()
        {
            this.IsRefreshing = true;
            if (this.SelectedPLanillas != null)
            {
                LoadBoleta(string.Format("{0}", int.Parse(this.mes) + 1), this.SelectedPLanillas.PPL_CODPLA, this.anio);
            }
            else
            {
                await dialogService.ShowMessage("Notificación",
                "Selecciona una quincena para ver tu boleta");
            }
            this.IsRefreshing = false;
        }
        public string PPLCODPLA;

        /// <summary>
        /// Rebuilds BOLETAINDIVIDUAL from the result and recomputes the header values. The totals
        /// restart at "0.00" on every call, so an empty result leaves them all at zero while the
        /// salary and dates from the previous slip remain.
        /// </summary>
        private void ReloadBoletaIndividual(List<BoletaPago> result)
        {
            BOLETAINDIVIDUAL.Clear();
            TOTALINGRESO = "0.00";
            TOTALINGRESODOLARES = "0.00";
            TOTALDESCUENTO = "0.00";
            TOTALDESCUENTODOLARES = "0.00";
            TOTALRES = "0.00";
            TOTALRESDOLARES = "0.00";
            foreach (var cardex in result)
            {
                BOLETAINDIVIDUAL.Add(new BoletaPagoIndividualItemViewModel
                {
                    Descripcion = cardex.Descripcion,
                    sueldo = cardex.sueldo,
                    anio = cardex.anio,
                    Codigo = cardex.Codigo,
                    Dias = cardex.Dias,
                    Dolares = cardex.Dolares,
                    Dol_patronal = cardex.Dol_patronal,
                    FechaFin = cardex.FechaFin,
                    fechainicio = cardex.fechainicio,
                    Lempiras = cardex.Lempiras,
                    Lps_Patronal = cardex.Lps_Patronal,
                    Mes = cardex.Mes,
                    moneda = cardex.moneda,
                    Nombres = cardex.Nombres,
                    Quincena = cardex.Quincena,
                    tasa = cardex.tasa,
                    Tipo = cardex.Tipo
                });
                // Overwritten for every line, so the last line's currency and salary are the ones
                // shown.
                this.SUELDOMENSUAL = string.Format("{0}. {1:N}", cardex.moneda,cardex.sueldo);
                if (cardex.Tipo == "Ingresos")
                {
                    // Each running total is kept as N-formatted text and parsed back before
                    // adding. "0.00" plus Lempiras 1500.5 gives "1,500.50", then plus 200 gives
                    // "1,700.50". Formatting and parsing both use the current culture, and each
                    // step rounds the sum to two decimals.
                    this.TOTALINGRESO = string.Format("{0:N}",double.Parse(this.TOTALINGRESO.ToString()) + double.Parse(cardex.Lempiras.ToString()));
                    this.TOTALINGRESODOLARES = string.Format("{0:N}", double.Parse(this.TOTALINGRESODOLARES.ToString()) + double.Parse(cardex.Dolares.ToString()));
                }
                // Lines whose Tipo is neither value are listed but not added to any total.
                if (cardex.Tipo == "Descuentos")
                {
                    this.TOTALDESCUENTO = string.Format("{0:N}", double.Parse(this.TOTALDESCUENTO.ToString()) + double.Parse(cardex.Lempiras.ToString()));
                    this.TOTALDESCUENTODOLARES = string.Format("{0:N}", double.Parse(this.TOTALDESCUENTODOLARES.ToString()) + double.Parse(cardex.Dolares.ToString()));
                }
                // Taken from every line, so the dates of the last line are the ones kept.
                this.FECHAINICIO = string.Format("INICIO: {0:d}", cardex.fechainicio);
                this.FECHAFIN = string.Format("FIN:{0:d}", cardex.FechaFin.ToString());
                // The line with Codigo "99999" carries the net amount. Its Lempiras and Dolares
                // become the net totals directly instead of income minus deductions.
                if (cardex.Codigo == "99999")
                {
                    this.TOTALRES = string.Format("{0:N}", cardex.Lempiras);
                    this.TOTALRESDOLARES = string.Format("{0:N}", cardex.Dolares);
                }
            }
        }
        #endregion
    }
}
