/*
 * Drives a screen that lists work-order requests for approval or annulment, filtered by section,
 * by description text or by date range. On construction it fetches the section list into SeccOT.
 * Picking a section, toggling Opcion or running a filter command all call LoadSolicitudes, which
 * queries the API and rebuilds SolicitudesOT through ReloadSolicitud. Opcion is shared state:
 * false asks for state "i"/"I" and marks each item Autorizar, and true asks for "a"/"A" and marks
 * each item Anular. Three visibility flags act as a panel switch, and section or Opcion changes
 * reload the list only while IsvisibleSeccion is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using System.ComponentModel;
using System.Globalization;
using DaldaZa.Models;

namespace DaldaZa.ViewModels

{
    public class AprobOrdenTrabajoViewModel : INotifyPropertyChanged
    {
      
        #region Services
        private DataService dataService;

        private ApiService apiService;
        private DialogService dialogService;  
        private NavigationService navigationService;
        #endregion

        #region Attributes
        /// <summary>
        /// Free text used by FiltroDes. LoadSolicitudes escapes it into the query and sends null as
        /// an empty value.
        /// </summary>
        public string Filter { get; set; }     
        /// <summary>
        /// Bound from the view; FiltroFecha is the only method here that reads FechaIni and
        /// FechaFin.
        /// </summary>
        public DateTime FechaIni { get; set; }
        public DateTime FechaFin { get; set; }

       
       
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both collections are created before LoadSecciones runs, so the asynchronous load and the
        /// view bindings always find non-null lists.
        /// </summary>
        public AprobOrdenTrabajoViewModel()
        {
            dataService = new DataService();

            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();

            SeccOT = new ObservableCollection<SeccionesOTItemViewModel>();
            SolicitudesOT = new ObservableCollection<AprobOrdenTrabajoItemViewModel>();

            

            // Starting with the section panel active means SelectedOpcSeccion triggers a load from
            // the very first pick.
            this.IsvisibleSeccion = true;

            // LoadSecciones is async void, so the constructor returns at its first await and any
            // error message appears later.
            this.LoadSecciones();
        }

        /// <summary>
        /// Fetches sections from GetSP_SeccionesOT using the first stored user's token and the
        /// first stored parameter's base URL. When offline it only shows a message and leaves
        /// SeccOT empty. On an unsuccessful response it shows the server message and leaves SeccOT
        /// unchanged.
        /// </summary>
        private async void LoadSecciones()
        {
            

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
           var UrlUsers = string.Format("/EmpleadosC/QuavaNor/GetSP_SeccionesOT");
            var response = await apiService.Get<SeccionesOT>(
                parameter.URLBase,
                "/api",
                UrlUsers,
                user.TokenType,
                user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            // The result is cast to List<SeccionesOT>, so apiService.Get must return that concrete
            // list type for the sections to load.
            this.ReloadSecciones((List<SeccionesOT>)response.Result);
        }

        /// <summary>
        /// Rebuilds SolicitudesOT for one query. i_Estado carries the state code and i_Seccion the
        /// section code, or "0" for the text and date filters. i_Opcion is "Sol" for section and
        /// text queries and "Fec" for the date query. Only i_filtro is escaped; the other values go
        /// into the query string as given.
        /// </summary>
        private async void LoadSolicitudes(string i_Estado,string i_Seccion, string i_fechaini, string i_fechaFin, 
            string i_filtro, string i_Opcion)
        {

            // The connectivity check comes before Clear, so when offline the previous list and
            // flags stay on screen.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // The list is emptied and the empty-result message hidden before the request, so a
            // failed request leaves an empty list with no message.
            SolicitudesOT.Clear();
            IsvisibleMsjinfo = false;          

            IsIndicator = true;
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // aut and anul are set from Opcion before the await, and ReloadSolicitud copies them
            // into every item. For example, Opcion false gives each item Autorizar true and Anular
            // false.
            if (Opcion == false)
            {
                aut = true;
                anul = false;
            }
            if (Opcion == true)
            {
                anul = true;
                aut = false;
            }

            // Example: Opcion false with section code 05 selected gives i_Estado=i&i_Seccion=05,
            // empty i_fechaini, i_fechaFin and i_Filtro, i_Opcion=Sol, plus the stored user name.
            var UrlUsers = string.Format(
                "/EmpleadosC/QuavaNor/GetSP_SolicitudesOT?i_Estado={0}&i_Username={1}&i_Seccion={2}&" +
                    "i_fechaini={3}&i_fechaFin={4}&i_Filtro={5}&i_Opcion={6}", i_Estado, user.UserName,i_Seccion,i_fechaini, i_fechaFin, Uri.EscapeDataString(i_filtro ?? ""), i_Opcion);
            var response = await apiService.Get<OrdenTrabajo>(
                parameter.URLBase,
                "/api",
                UrlUsers,
                user.TokenType,
                user.AccessToken);

            // On failure the indicator is cleared only after ShowMessage completes, and
            // IsvisibleMsjinfo stays false.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);

                IsIndicator = false;
                return;
            }

           
            IsIndicator = false;
            this.ReloadSolicitud((List<OrdenTrabajo>)response.Result);

            // The empty-result message shows only when a successful response produced no items.
            if (SolicitudesOT.Count == 0)
            {
                IsvisibleMsjinfo = true;
            }
            else
            {
                IsvisibleMsjinfo = false;
            }
        }

        /// <summary>
        /// Replaces the list contents with one item per returned OrdenTrabajo, copying each field
        /// one by one. Anular and Autorizar come from the anul and aut fields, so they reflect
        /// whatever the most recent LoadSolicitudes call set from Opcion.
        /// </summary>
        private void ReloadSolicitud(List<OrdenTrabajo> responseResult)
        {
            this.SolicitudesOT.Clear();
            foreach (var OrdenTrabajo in responseResult)
            {
                
                this.SolicitudesOT.Add(new AprobOrdenTrabajoItemViewModel
                {
                    bien = OrdenTrabajo.bien,
                    sol_faut = OrdenTrabajo.sol_faut,
                    sol_area = OrdenTrabajo.sol_area,
                    sol_area_t = OrdenTrabajo.sol_area_t,
                    bso_bien = OrdenTrabajo.bso_bien,
                    sol_centro =OrdenTrabajo.sol_centro,
                    sol_centro_t = OrdenTrabajo.sol_centro_t,
                    DescTotrabajo = OrdenTrabajo.DescTotrabajo,
                    Matriz = OrdenTrabajo.Matriz,
                    Nombres =OrdenTrabajo.Nombres,
                    Seccion = OrdenTrabajo.Seccion,
                    sol_descripcion = OrdenTrabajo.sol_descripcion,
                    sol_empleado = OrdenTrabajo.sol_empleado,
                    sol_estado = OrdenTrabajo.sol_estado,
                    sol_fondo = OrdenTrabajo.sol_fondo,
                    sol_fondo_t = OrdenTrabajo.sol_fondo_t,
                    sol_fsol = OrdenTrabajo.sol_fsol,
                    sol_saut = OrdenTrabajo.sol_saut,
                    sol_seccion = OrdenTrabajo.sol_seccion,
                    sol_seccion_t = OrdenTrabajo.sol_seccion_t,
                    sol_solicitud =OrdenTrabajo.sol_solicitud,
                    sol_subfondo = OrdenTrabajo.sol_subfondo,
                    sol_subfondo_t = OrdenTrabajo.sol_subfondo_t,
                    sol_totrabajo = OrdenTrabajo.sol_totrabajo,
                    sol_usol = OrdenTrabajo.sol_usol,
                    sol_year = OrdenTrabajo.sol_year,
                    Anular = anul,
                    Autorizar = aut

                }) ;
            }
        }

        /// <summary>
        /// Replaces SeccOT with one item per section, copying only Codigo and seccion.
        /// </summary>
        private void ReloadSecciones(List<SeccionesOT> responseResult)
        {
            this.SeccOT.Clear();
            foreach (var seccione in responseResult)
            {
                this.SeccOT.Add(new SeccionesOTItemViewModel
                {
                    Codigo = seccione.Codigo,
                    seccion= seccione.seccion
                });
            }

        }


        #region Properties
        public ObservableCollection<SeccionesOTItemViewModel> SeccOT { get; set; }
        public ObservableCollection<AprobOrdenTrabajoItemViewModel> SolicitudesOT { get; set; }
       
        

      
        /// <summary>
        /// The chosen section; its Codigo is the value the section query sends.
        /// </summary>
        Models.SeccionesOT selectedSeccion;
        public Models.SeccionesOT SelectedOpcSeccion
        {
            get
            {
                return this.selectedSeccion;
            }
            // Setting the same instance again does nothing. A non-null value while the section
            // panel is visible reloads the list: Opcion false sends state "i" and true sends "a",
            // both with empty dates, an empty filter and option "Sol". Setting null only raises
            // PropertyChanged.
            set
            {
               
                if (this.selectedSeccion != value)
                {
                    this.selectedSeccion = value;
                    this.OnPropertyChanged();

                     if (this.selectedSeccion != null &&
                         IsvisibleSeccion)
                     {
                        if (Opcion == false)
                        {
                            this.LoadSolicitudes("i", SelectedOpcSeccion.Codigo, "", "","","Sol");
                        }
                        if(Opcion == true)
                        {
                            this.LoadSolicitudes("a",SelectedOpcSeccion.Codigo, "", "", "", "Sol");
                        }

                     }
                }
            }
        }


        bool opcion;

        /// <summary>
        /// Switches between the two modes: false loads state "i" and flags items Autorizar, true
        /// loads "a" and flags items Anular. The reload sits inside the PropertyChanged null check,
        /// so it runs only when something is subscribed, a section is selected and the section
        /// panel is visible.
        /// </summary>
        public bool Opcion
        {
            get
            {
                return opcion;
            }
            set
            {
                
               
                if (opcion != value)
                {
                    
                    opcion = value;
                    if (this.PropertyChanged !=null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(Opcion)));
                        if (this.SelectedOpcSeccion != null &&
                        IsvisibleSeccion)
                        {
                            if (Opcion == false)
                            {
                                this.LoadSolicitudes("i", SelectedOpcSeccion.Codigo, "", "", "", "Sol");
                            }
                            if (Opcion == true)
                            {
                                this.LoadSolicitudes("a", SelectedOpcSeccion.Codigo, "", "", "", "Sol");
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// CallerMemberName fills in the calling property's name. The handler is copied to a local
        /// first so it cannot become null between the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        bool isvisibleMsjinfo;
        /// <summary>
        /// Shows the no-results message; LoadSolicitudes sets it true only after a successful empty
        /// response.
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

        bool isIndicator;
        /// <summary>
        /// Busy indicator: true while LoadSolicitudes waits on the API, and false once the call
        /// returns or fails.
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

        public bool _isVisibleLoading;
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

        bool isvisibleFechas;
        public bool IsvisibleFechas
        {
            get { return this.isvisibleFechas; }
            set
            {
                if (this.isvisibleFechas != value)
                {
                    this.isvisibleFechas = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsvisibleFechas)));
                    }
                }
            }
        }

        bool isvisibleseccion;
        /// <summary>
        /// Of the three panel flags, only this one gates reloads, both in SelectedOpcSeccion and in
        /// Opcion.
        /// </summary>
        public bool IsvisibleSeccion
        {
            get { return this.isvisibleseccion; }
            set
            {
                if (this.isvisibleseccion != value)
                {
                    this.isvisibleseccion = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(
                            this,
                            new PropertyChangedEventArgs(nameof(IsvisibleSeccion)));
                    }
                }
            }
        }
     
        #endregion

        #region Comand
        /// <summary>
        /// Set by LoadSolicitudes from Opcion and copied into each item by ReloadSolicitud; both
        /// start false.
        /// </summary>
        bool aut =false;
        bool anul = false;
        /// <summary>
        /// Public holder for an item. It starts as a new item that is not in SolicitudesOT, so
        /// passing it to RemoveCommand unchanged removes nothing.
        /// </summary>
        public object item2 = new AprobOrdenTrabajoItemViewModel();
        /// <summary>
        /// Each read of a command property returns a new RelayCommand wrapping the same method.
        /// </summary>
        public ICommand MostrarFiltroFechaCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltro);
            }
        }

        /// <summary>
        /// Each of the three Mostrar methods leaves exactly one panel visible. Hiding the section
        /// panel here also stops section picks and Opcion changes from reloading the list.
        /// </summary>
        private void MostrarFiltro()
        {           
            this.IsvisibleDescrip = false;      
            this.IsvisibleSeccion = false;
            this.IsvisibleFechas = true;
            
        }

        public ICommand MostrarFiltroDescCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltroDesc);
            }
        }

        private void MostrarFiltroDesc()
        {
            this.IsvisibleFechas = false;           
            this.IsvisibleSeccion = false;
            this.IsvisibleDescrip = true;           
        }

        public ICommand MostrarFiltroSeccionCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltroSeccion);
            }
        }

        /// <summary>
        /// Makes the section panel active again so later section picks and Opcion changes reload
        /// the list. It does not reload by itself.
        /// </summary>
        private void MostrarFiltroSeccion()
        {
            this.IsvisibleFechas = false;
            this.IsvisibleDescrip = false;
            this.IsvisibleSeccion = true;
        }

        public ICommand FiltroDesCommand
        {
            get
            {
                return new RelayCommand(FiltroDes);
            }
        }

        /// <summary>
        /// Searches by Filter across all sections, sending section "0", uppercase state "I" or "A"
        /// according to Opcion, empty dates and option "Sol".
        /// </summary>
        private void FiltroDes()
        {

            if (Opcion == false)
            {
                this.LoadSolicitudes("I", "0", "", "", Filter, "Sol");
            }

            if (Opcion == true)
            {
                this.LoadSolicitudes("A", "0", "", "", Filter, "Sol");
            }
           
        }

        public ICommand FiltroFechaCommand
        {
            get
            {
                return new RelayCommand(FiltroFecha);
            }
        }

        /// <summary>
        /// Dates are sent as dd/MM/yyyy whatever the device's culture. Unset dates give "01/01/0001".
        /// </summary>
        private void FiltroFecha()
        {
            // Sends section "0", an empty filter and option "Fec"; for example, Opcion true sends
            // state "A".
            if(Opcion == false)
             {
                this.LoadSolicitudes("I", "0", FechaIni.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), FechaFin.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "","Fec");
            }

            if (Opcion == true)
            {
                this.LoadSolicitudes("A", "0", FechaIni.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), FechaFin.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "","Fec");
            }
        }


        /// <summary>
        /// Removes the first element equal to the argument, and a value not in the list leaves it
        /// unchanged. A new Command is built on every read.
        /// </summary>
        public Command<AprobOrdenTrabajoItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<AprobOrdenTrabajoItemViewModel>((product) =>
                {
                    SolicitudesOT.Remove(product);
                });
            }
        }
        #endregion

    }
}
