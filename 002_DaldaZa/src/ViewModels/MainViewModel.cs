/*
 * Acts as the app-wide hub for view models: one shared MainViewModel holds a property for each
 * screen's view model, and menu handlers assign a fresh view model to the matching property just
 * before navigating to its page. The constructor registers itself as the shared instance, creates
 * the login view model and builds the fixed side menu. GetInstance returns that registered object
 * and creates one only when none exists yet. Constructing a MainViewModel directly later replaces
 * the registered instance for all later GetInstance calls.
 */
using DaldaZa.Models;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Data;
using Newtonsoft.Json;
using DaldaZa.ViewModels.ProfileUsers;

using static Xamarin.Forms.Application;

namespace DaldaZa.ViewModels
{
    using DaldaZa.Classes;
    using DaldaZa.Data;
    using DaldaZa.ViewModels.Zalvotia.Home;
    using Xamarin.Forms;

    public class MainViewModel
    {

        private DataService dataService;
        public LoginViewModel Login { get; set; }
        public MenuOpcionesViewModel MenuOpcinesApp { get; set; }

        public SubMenuOpcionesViewModel SubMenuOpcinesApp { get; set; }


        /// <summary>
        /// The logged-in user. MenuItemViewModel writes IsRemembered through this property when the
        /// logout entry is chosen, so it has to be assigned before that entry runs, or that access
        /// throws a NullReferenceException.
        /// </summary>
        public User CurrentUser { get; set; }


        /// <summary>
        /// Side menu entries built by LoadMenu; each entry's NavigateCommand acts on its PageName.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> Menu { get; set; }

        public kambanViewModel KAMBANVM { get; set; }

        // ----Modulo Financiero Zalvotia

        /// <summary>
        /// Listas de ingresos y aportaciones.
        /// </summary>
        public IngresosAportacionesZalvotiaViewModel IngAportZALVOTIA { get; set; }



        /// <summary>
        /// Boletapago Individual.
        /// </summary>
        public BoletaPagoIndividualViewModel BoletaPago { get; set; }




        /// <summary>
        /// Vacaciones Acumuladas.
        /// </summary>

        public VacacionesViewModel VacacionesAcumuladas { get; set; }

        /// <summary>
        /// Screen slots like this one are replaced on each visit. For example, choosing the option
        /// with code "CLI03" in MenuOpcionesItemViewModel stores a new ClinicaEmpleadoViewModel
        /// here and then navigates to "Clinica", so a page opened again starts from a new view
        /// model.
        /// </summary>
        public ClinicaEmpleadoViewModel Clinica { get; set; }

        public SolicitudViewModel Solicitud { get; set; }

        public NewCitaMedicaEmpleadoViewModel NuevaCitaClinica { get; set; }

        public HistorialPermVacViewModel HistPermVac { get; set; }

        public SolicitudPermisoEmpViewModel SolicitudPermisoEmp { get; set; }

        public AprovacionPermisosViewModel AprovacionEmp_permisos { get; set; }

        public EnvioEmailViewModel EnvioEmail { get; set; }

        public GestionErroresViewModel AyudaUser { get; set; }

        public TrackingOCViewModel TrackOCSC { get; set; }

        public DetalleTrackingCompraViewModels DetalleTrackOCSC { get; set; }

        public AprobOrdenCompraViewModel AprobacionOC { get; set; }

        public MenuRequiInv MenuRequi { get; set; }

        public RequiInvJefxSecViewmodel RequiInvJefe { get; set; }

        public RequiInvRRHHViewmodel RequiInvRRHH { get; set; }

        public DetalleReqInvViewModel DetReqInv { get; set; }

        public AprobSolcitudTesoreriaViewModel Aprob_Tesoreria { get; set; }

        public AprobOrdenTrabajoViewModel AprobOT { get; set; }

        public SolicitudERViewModel SolInf { get; set; }

        public AprobacionAsientoDiarioViewModel AprobAD { get; set; }

        public DetalleAsientoDiarioViewModel DetAD { get; set; }

        /// <summary>
        /// Set when the option "SER07" is chosen; its constructor starts loading the service
        /// options from the API at once.
        /// </summary>
        public MenuOpcionesServicioViewModel MenuOpcinesServicio { get; set; }

        public ReportarEquipoSalonesViewModel ReportarSalones { get; set; }

        public RedMobileViemModel RedMobile { get; set; }

        public RedVisitaViewModel RedVisitas { get; set; }

        public ReportarFallasInternetViewModel FallasInternet { get; set; }

        // ----------------------------------------------------------------------
        // ---------------------------Modulo Zalvotia--------------------------------
        // ----------------------------------------------------------------------


        /// <summary>
        /// Acceso a la interfaz de los diferentes menu de zalvotia.
        /// </summary>
        public SubMenuZALVOTIA MenuOpcinesZALVOTIA { get; set; }

        // --------- Codigos para el home zalvotia.

        /// <summary>
        /// Modelo de datos para realizar la calculadora de préstamos y servicios.
        /// </summary>
        public CalculadoraPrestamosServiciosViewModel CalculadoraPSJAMZ { get; set; }

        /// <summary>
        /// Modelo de datos para realizar la calculadora de ahorro.
        /// </summary>
        public CalculadoraAhorroViewModel CalculadoraAhorro { get; set; }

        /// <summary>
        /// Modelo de datos para realizar las solicitudes para prestamos.
        /// </summary>
        public SolicitudesZALVOTIAViewModel ZalvotiaSolicitudes { get; set; }

        /// <summary>
        /// Modelo de datos para realizar la consulta del estado de cuenta en Zalvotia.
        /// </summary>
        public EstadoCuentaViewModel ZalvotiaEstadoCuenta { get; set; }

        //-------------------------Detalles Estado de Cuenta--------------------
        public DetalleEstadoCuentaViewModel DetalleEstadoCuenta { get; set; }

        public EstadoCuentaPrestamoViewModel DetalleEstadoCuentaPrestamo { get; set; }

        public DetalleEstadoCuentaAHNViewModel DetalleEstadoCuentaAHN { get; set; }

        public EstadoCuentaPlazofijoViewModel DetalleEstadoCuentaPLZF { get; set; }

        //-----------------------Detalles Estado de Cuenta----------------------            


        // ----------------------------------------------------------------------
        // -------------------------Fin Modulo Zalvotia------------------------------
        // ----------------------------------------------------------------------


        //---------------------------------- LISTA DE EMPLEADOS ------------------------

        public ListaEmpleadosViewModel ListaEmp { get; set; }


        /// <summary>
        /// Written with its full namespace because DaldaZa.ViewModels.RRHH has no using directive
        /// in this file.
        /// </summary>
        public DaldaZa.ViewModels.RRHH.AusenciasViewModels AusenciasApp { get; set; }


        public DeduccionesVariasViewmodel DeduccionesVarias { get; set; }

        public HealthProfileViewModel HealtProfile { get; set; }



        /// <summary>
        /// Contructor de MainViewModel.
        /// </summary>
        public MainViewModel()
        {
            // Registering this object first means that any GetInstance call made while the rest of
            // the constructor runs returns it instead of building a second MainViewModel.
            instance = this;
            this.dataService = new DataService();
            this.Login = new LoginViewModel();
            LoadMenu();
        }


        /// <summary>
        /// Replaces Menu with a new collection holding two entries, help and then logout, in that
        /// display order.
        /// </summary>
        private void LoadMenu()
        {
            this.Menu = new ObservableCollection<MenuItemViewModel>();
            this.Menu.Add(new MenuItemViewModel
            {
                Icon = "ic_help.png",
                PageName = "AyudaPage",
                Title = "Ayuda",
            });
            // MenuItemViewModel treats the PageName "LoginPage" as logout rather than as a normal
            // navigation.
            this.Menu.Add(new MenuItemViewModel
            {
                Icon = "ic_exit.png",
                PageName = "LoginPage",
                Title = "Cerra Sesión",
            });

        }
        #region SingLeton
        /// <summary>
        /// Shared instance read by GetInstance. The constructor assigns it, and GetInstance is not
        /// the only place that does.
        /// </summary>
        private static MainViewModel instance;
        /// <summary>
        /// Creates the instance lazily on the first call. Because the constructor already assigns
        /// instance, the assignment below stores the same object again.
        /// </summary>
        public static MainViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new MainViewModel();
            }
            return instance;

        }
        #endregion
    }
}
