/*
 * Loads and filters treasury payment requests for approval. Two pickers choose the currency (index
 * 0 gives "01", 1 gives "02") and the payment type (0 gives "E", 1 gives "C", 2 gives "T").
 * Changing either picker, refreshing or running FiltroFecha maps that pair into the moneda and
 * fPago fields and calls LoadSolicitudes with option "Get", "Fec" or "Des". LoadSolicitudes builds
 * the query and tags each call with loadVersion so only the newest response rebuilds SolTesoreria.
 * Row view models reach back through item2 and RemoveCommand to drop an authorised request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

using DaldaZa.Data;
using DaldaZa.Classes;
using DaldaZa.Models;
using DaldaZa.Services;
using Xamarin.Essentials;
using DaldaZa.Pages;

namespace DaldaZa.ViewModels
{
    public class AprobSolcitudTesoreriaViewModel : INotifyPropertyChanged
    {

        #region Services
        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Attributes
        private bool isRefreshing;
        /// <summary>
        /// Public backing field for IsVisibleLoading, which row view models set around their
        /// authorisation post.
        /// </summary>
        public bool _isVisibleLoading;
        /// <summary>
        /// Picker indices; the mapping handles only 0 to 1 for currency and 0 to 2 for payment
        /// type.
        /// </summary>
        private int i_monedaPick;
        /// <summary>
        /// Last mapped codes. An index outside the handled range leaves the previous codes in
        /// place, and before any mapping they are null.
        /// </summary>
        private string moneda;
        private string fPago;
        /// <summary>
        /// Incremented at the start of each request; a response is applied only if no newer request
        /// has started since.
        /// </summary>
        private int loadVersion;
        public string Filter { get; set; }
        /// <summary>
        /// Starts at 1, the index that maps to "C", matching the constructor's first load.
        /// </summary>
        private int i_fpagoPick = 1;      
        public DateTime FechaIni { get; set; }
        public DateTime FechaFin { get; set; }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Constructores
        public AprobSolcitudTesoreriaViewModel()
        {
            dataService = new DataService();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            SolTesoreria = new ObservableCollection<AprobSolcitudTesoreriaItemViewModel>();
            // Assigning 0 and 1 matches the fields' initial values, so the setters see no change
            // and trigger no load. The explicit call below then loads currency "01" and type "C",
            // the same pair the mapping gives for indices 0 and 1.
            I_monedaPick = 0;
            I_fpagoPick = 1;           
            this.LoadSolicitudes("Get", "", "01", "","C", "","","");

        }

        #endregion

        #region Metodos
        /// <summary>
        /// Runs one query and rebuilds SolTesoreria from codes the caller has already mapped. It is
        /// async void, so callers continue at its first await and never observe its result.
        /// </summary>
        private async void LoadSolicitudes(string i_opcion, string i_concepto, string i_moneda, string i_solicitud,
            string i_tiposol, string i_filtro, string i_FechaIni, string i_fechaFin)
        {
          
           
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // The list is cleared and the message hidden before the request, so while waiting the
            // screen shows only the indicator.
            SolTesoreria.Clear();
            IsvisibleMsjinfo = false;           

            IsIndicator = true;

            // The filter text is escaped; other query values are inserted as they are. i_opcion is "Get", "Fec" or "Des".
            var UrlUsers = string.Format(
                "/EmpleadosC/QuavaNor/" +
                "GetSP_SolicitudesTesoreria?i_concepto={0}&i_moneda={1}&i_solicitud={2}&" +
                "i_tiposol={3}&i_filtro={4}&i_opcion={5}&i_usuario={6}&i_fechaini={7}&i_fechafin={8}",
                 i_concepto, i_moneda, i_solicitud, i_tiposol, Uri.EscapeDataString(i_filtro ?? ""), i_opcion, user.UserName, i_FechaIni, i_fechaFin);
            // The version is taken before the await so that each call can tell afterwards whether
            // a later call overtook it.
            var request = ++this.loadVersion;
            var response = await apiService.Get<SolicitudTesoreria>(
                parameter.URLBase,
                "/api",
                UrlUsers,
                user.TokenType,
                user.AccessToken);

            // Example: call A takes version 1 and call B takes version 2 before A's response
            // arrives. When A returns, 1 != 2, so A exits without touching the list or flags and
            // leaves B to set them.
            if (request != this.loadVersion)
            {
                return;
            }

            // A failed request shows the server message and then the no-results message, leaving
            // the list empty.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsvisibleMsjinfo = true;
                IsIndicator = false;
                return;
            }

           
            IsIndicator = false;
            // The result is cast to List<SolicitudTesoreria>, the concrete type apiService.Get
            // must return here.
            this.ReloadSoli((List<SolicitudTesoreria>)response.Result);

            if(SolTesoreria.Count == 0)
            {
                IsvisibleMsjinfo = true;
            }
            else
            {
                IsvisibleMsjinfo = false;
            }
        }

        /// <summary>
        /// Builds one row view model per request, copying each field; each row gets its own
        /// services and commands from its constructor.
        /// </summary>
        private void ReloadSoli(List<SolicitudTesoreria> responseResult)
        {
            SolTesoreria.Clear();
            foreach (var Solicitudes in responseResult)
            {
                SolTesoreria.Add(new AprobSolcitudTesoreriaItemViewModel
                {
                    sol_cuenta = Solicitudes.sol_cuenta,
                    sol_anombre = Solicitudes.sol_anombre,
                    sol_banco = Solicitudes.sol_banco,
                    sol_direcbanco = Solicitudes.sol_direcbanco,
                    Año = Solicitudes.Año,
                    Concepto = Solicitudes.Concepto,
                    emp_codigo = Solicitudes.emp_codigo,
                    sol_entregara = Solicitudes.sol_entregara,
                    Fecha = Solicitudes.Fecha,
                    F_Pago = Solicitudes.F_Pago,
                    Letra = Solicitudes.Letra,
                    Mes = Solicitudes.Mes,
                    sol_estado = Solicitudes.sol_estado,
                    sol_fecautsec = Solicitudes.sol_fecautsec,
                    sol_fsolentrega = Solicitudes.sol_fsolentrega,
                    Moneda = Solicitudes.Moneda,
                    sol_motivo = Solicitudes.sol_motivo,
                    Nombre = Solicitudes.Nombre,
                    sol_usuautorizo = Solicitudes.sol_usuautorizo,
                    Seccion = Solicitudes.Seccion,
                    Solicitud = Solicitudes.Solicitud,
                    Valor = Solicitudes.Valor                   
                    
                });
            }

        }
        #endregion

        #region Propiedades

        public ObservableCollection<AprobSolcitudTesoreriaItemViewModel> SolTesoreria { get; set; }
        /// <summary>
        /// Pull-to-refresh state; Refresh sets it true and back to false within the same
        /// synchronous call.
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
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }


        /// <summary>
        /// Set by row view models through MainViewModel during authorisation, not by this class's
        /// own loads.
        /// </summary>
        public bool IsVisibleLoading
        {
            get { return this._isVisibleLoading; }
            set
            {
                if (this._isVisibleLoading != value)
                {
                    this._isVisibleLoading = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsVisibleLoading)));
                    }
                }
            }
        }

        /// <summary>
        /// Changing the currency picker reloads with option "Get" for the current pair. The guard
        /// skips the reload only when both pickers are -1; for example, currency 1 with payment
        /// type 2 maps to "02" and "T".
        /// </summary>
        public int I_monedaPick
        {
            get
            {
                return this.i_monedaPick;
            }
            set
            {
                if (this.i_monedaPick != value)
                {
                    this.i_monedaPick = value;
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(I_monedaPick)));
                    }
                    if (I_fpagoPick != -1 || I_monedaPick != -1)
                    {
                        if (I_monedaPick == 0 && i_fpagoPick == 0)
                        {
                            this.moneda = "01";
                            this.fPago = "E";
                        }
                        if (I_monedaPick == 0 && i_fpagoPick == 1)
                        {
                            this.moneda = "01";
                            this.fPago = "C";
                        }
                        if (I_monedaPick == 0 && i_fpagoPick == 2)
                        {
                            this.moneda = "01";
                            this.fPago = "T";
                        }

                        if (I_monedaPick == 1 && i_fpagoPick == 0)
                        {
                            this.moneda = "02";
                            this.fPago = "E";
                        }
                        if (I_monedaPick == 1 && i_fpagoPick == 1)
                        {
                            this.moneda = "02";
                            this.fPago = "C";
                        }
                        if (I_monedaPick == 1 && i_fpagoPick == 2)
                        {
                            this.moneda = "02";
                            this.fPago = "T";
                        }
                        this.LoadSolicitudes("Get", "", moneda, "", fPago, "", "", "");

                    }
                }
            }
        }

        /// <summary>
        /// Mirrors I_monedaPick: any change remaps both pickers and reloads with option "Get",
        /// which replaces any date or text filter in effect.
        /// </summary>
        public int I_fpagoPick
        {
            get
            {
                return this.i_fpagoPick;
            }
            set
            {
                if (this.i_fpagoPick != value)
                {
                    this.i_fpagoPick = value;
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(I_fpagoPick)));
                    }
                    if (I_fpagoPick != -1 || I_monedaPick != -1)
                    {
                        if (I_monedaPick == 0 && i_fpagoPick == 0)
                        {
                            this.moneda = "01";
                            this.fPago = "E";
                        }
                        if (I_monedaPick == 0 && i_fpagoPick == 1)
                        {
                            this.moneda = "01";
                            this.fPago = "C";
                        }
                        if (I_monedaPick == 0 && i_fpagoPick == 2)
                        {
                            this.moneda = "01";
                            this.fPago = "T";
                        }

                        if (I_monedaPick == 1 && i_fpagoPick == 0)
                        {
                            this.moneda = "02";
                            this.fPago = "E";
                        }
                        if (I_monedaPick == 1 && i_fpagoPick == 1)
                        {
                            this.moneda = "02";
                            this.fPago = "C";
                        }
                        if (I_monedaPick == 1 && i_fpagoPick == 2)
                        {
                            this.moneda = "02";
                            this.fPago = "T";
                        }
                        this.LoadSolicitudes("Get", "", moneda, "", fPago, "", "", "");

                    }
                }
            }
        }
        /// <summary>
        /// Called by row view models after a successful authorisation. It removes the first equal
        /// element and ignores values not in the list, and a new Command is built on each read.
        /// </summary>
        public Command<AprobSolcitudTesoreriaItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<AprobSolcitudTesoreriaItemViewModel>((product) =>
                {
                    SolTesoreria.Remove(product);
                });
            }
        }

        bool isIndicator;
        /// <summary>
        /// True from the start of LoadSolicitudes until its response succeeds or fails. A
        /// superseded call leaves the flag for the newer call to clear.
        /// </summary>
        public bool IsIndicator
        {
            get { return this.isIndicator; }
            set
            {
                if (this.isIndicator != value)
                {
                    this.isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }



        bool isvisibleMsjinfo;
        /// <summary>
        /// Shown when a successful load returns no rows or when a load fails; the two panel
        /// commands hide it.
        /// </summary>
        public bool IsvisibleMsjinfo
        {
            get { return this.isvisibleMsjinfo; }
            set
            {
                if (this.isvisibleMsjinfo != value)
                {
                    this.isvisibleMsjinfo = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsvisibleMsjinfo)));
                    }
                }
            }
        }

        bool isvisibleDescrip;
        public bool IsvisibleDescrip
        {
            get { return this.isvisibleDescrip; }
            set
            {
                if (this.isvisibleDescrip != value)
                {
                    this.isvisibleDescrip = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsvisibleDescrip)));
                    }
                }
            }
        }

        bool isvisibleSolicitud;
        /// <summary>
        /// IsvisibleSolicitud selects the date filter and IsvisibleDescrip the text filter in
        /// FiltroFecha. The panel commands keep at most one of them true.
        /// </summary>
        public bool IsvisibleSolicitud
        {
            get { return this.isvisibleSolicitud; }
            set
            {
                if (this.isvisibleSolicitud != value)
                {
                    this.isvisibleSolicitud = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsvisibleSolicitud)));
                    }
                }
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// Public holder read by row view models as the item to remove after authorisation. It
        /// starts as a new row that is not in SolTesoreria, so removing it changes nothing until a
        /// listed row is assigned.
        /// </summary>
        public object item2 = new AprobSolcitudTesoreriaItemViewModel();

        public ICommand MostrarFiltroSolCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltro);
            }
        }

        /// <summary>
        /// Switches to the date panel and clears Filter, so a later text search starts empty.
        /// </summary>
        private void MostrarFiltro()
        {
            this.IsvisibleDescrip = false;
            this.IsvisibleSolicitud = true;
            this.IsvisibleMsjinfo = false;
            this.Filter = "";
        }

        public ICommand MostrarFiltroDescCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltroDesc);
            }
        }

        /// <summary>
        /// Switches to the text panel and also clears Filter.
        /// </summary>
        private void MostrarFiltroDesc()
        {
            this.IsvisibleSolicitud = false;
            this.IsvisibleDescrip = true;
            this.IsvisibleMsjinfo = false;
            this.Filter = "";
        }

        public ICommand FiltroFechaCommand
        {
            get
            {
                return new RelayCommand(FiltroFecha);
            }
        }

        /// <summary>
        /// Runs whichever filter panel is visible, despite the command's name. The date panel sends
        /// option "Fec" with both dates and an empty filter; the text panel sends option "Des" with
        /// Filter and empty dates. With neither panel visible it does nothing, and with both
        /// pickers at -1 it shows a notice instead.
        /// </summary>
        public   async void FiltroFecha()
        {
            if (IsvisibleSolicitud)
            {
                if (I_fpagoPick != -1 || I_monedaPick != -1)
                {
                    // Same picker-to-code mapping as the setters; for example, indices 0 and 0
                    // give "01" and "E".
                    if (I_monedaPick == 0 && I_fpagoPick == 0)
                    {
                        moneda = "01";
                        fPago = "E";
                    }
                    if (I_monedaPick == 0 && I_fpagoPick == 1)
                    {
                        moneda = "01";
                        fPago = "C";
                    }
                    if (I_monedaPick == 0 && I_fpagoPick == 2)
                    {
                        moneda = "01";
                        fPago = "T";
                    }

                    if (I_monedaPick == 1 && I_fpagoPick == 0)
                    {
                        moneda = "02";
                        fPago = "E";
                    }
                    if (I_monedaPick == 1 && I_fpagoPick == 1)
                    {
                        moneda = "02";
                        fPago = "C";
                    }
                    if (I_monedaPick == 1 && I_fpagoPick == 2)
                    {
                        moneda = "02";
                        fPago = "T";
                    }
                    // Dates are year-first, with '/' whatever the device's culture.
                    this.LoadSolicitudes("Fec", "", moneda, "", fPago, "", FechaIni.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), FechaFin.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));

                }
                else
                {
                    await dialogService.ShowMessage("Notificación", "Debe seleccionar un Registro.");
                    // Returning here keeps the text branch below from also showing its notice.
                    return;
                }
            }

            if (IsvisibleDescrip)
            {
                if (I_fpagoPick != -1 || I_monedaPick != -1)
                {
                    if (I_monedaPick == 0 && I_fpagoPick == 0)
                    {
                        moneda = "01";
                        fPago = "E";
                    }
                    if (I_monedaPick == 0 && I_fpagoPick == 1)
                    {
                        moneda = "01";
                        fPago = "C";
                    }
                    if (I_monedaPick == 0 && I_fpagoPick == 2)
                    {
                        moneda = "01";
                        fPago = "T";
                    }

                    if (I_monedaPick == 1 && I_fpagoPick == 0)
                    {
                        moneda = "02";
                        fPago = "E";
                    }
                    if (I_monedaPick == 1 && I_fpagoPick == 1)
                    {
                        moneda = "02";
                        fPago = "C";
                    }
                    if (I_monedaPick == 1 && I_fpagoPick == 2)
                    {
                        moneda = "02";
                        fPago = "T";
                    }
                    // LoadSolicitudes escapes Filter and sends a null Filter as an empty value.
                    this.LoadSolicitudes("Des", "", moneda, "", fPago, Filter, "", "");

                }
                else
                {
                    await dialogService.ShowMessage("Notificación", "Debe seleccionar un Registro.");
                }
            }
            

        }

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Reloads with option "Get" for the current pickers, then hides both filter panels and
        /// clears Filter. LoadSolicitudes returns at its first await, so IsRefreshing goes back to
        /// false before the response arrives. With both pickers at -1, nothing loads and the panels
        /// stay as they were.
        /// </summary>
        public void Refresh()
        {
            this.IsRefreshing = true;

            if (I_fpagoPick != -1 || I_monedaPick != -1)
            {
                if (I_monedaPick == 0 && I_fpagoPick == 0)
                {
                    moneda = "01";
                    fPago = "E";
                }
                if (I_monedaPick == 0 && I_fpagoPick == 1)
                {
                    moneda = "01";
                    fPago = "C";
                }
                if (I_monedaPick == 0 && I_fpagoPick == 2)
                {
                    moneda = "01";
                    fPago = "T";
                }

                if (I_monedaPick == 1 && I_fpagoPick == 0)
                {
                    moneda = "02";
                    fPago = "E";
                }
                if (I_monedaPick == 1 && I_fpagoPick == 1)
                {
                    moneda = "02";
                    fPago = "C";
                }
                if (I_monedaPick == 1 && I_fpagoPick == 2)
                {
                    moneda = "02";
                    fPago = "T";
                }
                this.LoadSolicitudes("Get", "", moneda, "", fPago, "", "", "");
                // The panels are reset after the load starts; that query was already built with an
                // empty filter and empty dates.
                this.IsvisibleDescrip = false;
                this.Filter = "";              
                this.IsvisibleSolicitud = false;                
            }
            this.IsRefreshing = false;
        }


        #endregion
    }
}
