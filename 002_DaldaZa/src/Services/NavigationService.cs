/*
 * Maps screen names to pages and moves between them. Navigate and Back act on App.Navigator, and
 * Navigate also closes the side menu through App.Master. MasterPage's constructor sets both, so
 * SetMainPage("MasterPage") must run before either is used. SetMainPage swaps the application's
 * root page instead of pushing onto the stack. CreatePage builds a fresh page on each call, so
 * pushing the same name twice gives two separate instances on the stack.
 */
using System.Threading.Tasks;
using DaldaZa.Pages;
using DaldaZa.Views.ErrorAndEmpty;
using Xamarin.Forms;

namespace DaldaZa.Services
{
    /// <summary>
    /// Opens screens by name on the signed-in navigation stack (App.Navigator). Each screen reads
    /// its view model from the MainViewModel slot the caller filled just before; a name with no
    /// screen does nothing.
    /// </summary>
    public class NavigationService
    {
        #region Metodos
        public async Task Navigate(string pageName)
        {
            // The side menu is closed first, even when the name turns out to have no page.
            App.Master.IsPresented = false;
            var page = CreatePage(pageName);
            // An unknown name makes CreatePage return null, and it is dropped silently, leaving
            // the stack as it was.
            if (page != null)
            {
                await App.Navigator.PushAsync(page);
            }
        }

        public async Task Back()
        {
            // Pops the top page of the signed-in stack; popups live on PopupNavigation's own stack
            // and are not affected.
            await App.Navigator.PopAsync();
        }

        /// <summary>
        /// Replaces the root page, so Back cannot return to the previous screens.
        /// </summary>
        public void SetMainPage(string pageName)
        {
            // Only the two names below are handled; any other name leaves the current root page in
            // place.
            switch (pageName)
            {
                case "MasterPage":
                    // A new MasterPage replaces App.Master and App.Navigator in its constructor,
                    // so later Navigate calls go to the new stack.
                    Application.Current.MainPage = new MasterPage();
                    break;
                case "LoginPage":
                    Application.Current.MainPage = new LocationDeniedPage();
                    break;
            }
        }

        private Page CreatePage(string pageName)
        {
            // Names are matched exactly and case-sensitively. Most equal the class name, but
            // "Clinica" opens ClinicaPage1, and a few types carry the Pages prefix to pick that
            // namespace's class.
            switch (pageName)
            {
                case "AprobOrdenCompra": return new AprobOrdenCompra();
                case "AprovacionPermiosVacPage": return new AprovacionPermiosVacPage();
                case "TrackingOC_SC": return new TrackingOC_SC();
                case "MenuReqInvPage": return new MenuReqInvPage();
                case "AprobSolicitudTesoreria": return new AprobSolicitudTesoreria();
                case "AprobacionOT": return new AprobacionOT();
                case "SolicitudERPage": return new SolicitudERPage();
                case "AprobacionAsientoDiarioPage": return new AprobacionAsientoDiarioPage();
                case "RequiInvJefxSecPage": return new RequiInvJefxSecPage();
                case "ReqInvRRHH": return new ReqInvRRHH();
                case "BlotePagoIndividualPage": return new BlotePagoIndividualPage();
                case "SubMenuZalvotia": return new SubMenuZalvotia();
                case "VacacionesPage": return new VacacionesPage();
                case "DetalleSolicitudPermisoVacacionesPage": return new DetalleSolicitudPermisoVacacionesPage();
                case "Clinica": return new ClinicaPage1();
                case "SubMenu": return new SubMenu();
                case "MenuOpcionesServicioPage": return new MenuOpcionesServicioPage();
                case "SolicitudConstancias": return new SolicitudConstancias();
                case "ListaEmpleados": return new Pages.ListaEmpleados();
                case "AusenciasPage": return new AusenciasPage();
                case "CarnetEmpleado": return new CarnetEmpleado();
                case "DeduccionesVarias": return new DeduccionesVarias();
                case "DetalleTrackingCompra": return new DetalleTrackingCompra();
                case "AyudaPage": return new AyudaPage();
                case "MenuOpcionesPage": return new MenuOpcionesPage();
                case "DetalleEstadoCuenta": return new DetalleEstadoCuenta();
                case "DetalleEstadoCuentaPrestamos": return new DetalleEstadoCuentaPrestamos();
                case "EstadoCuentaAHN": return new Pages.EstadoCuentaAHN();
                case "EstadoCuentaPlazoFijo": return new EstadoCuentaPlazoFijo();
                case "NewCitaClinica": return new NewCitaClinica();
                case "ReportarSalonesPage": return new ReportarSalonesPage();
                case "RedMobilePage": return new RedMobilePage();
                case "RedVisitaPage": return new RedVisitaPage();
                case "fallasInternet": return new fallasInternet();
                case "SolucitudesPage": return new SolucitudesPage();
                case "SolicitudPermisosEmpPage": return new SolicitudPermisosEmpPage();
                case "CalculadoraPrestamosPage": return new CalculadoraPrestamosPage();
                case "CalculadoraAhorroPage": return new CalculadoraAhorroPage();
                case "SolicitudesZALVOTIA": return new Pages.SolicitudesZALVOTIA();
                case "EstadoCuenta": return new EstadoCuenta();
                case "AportacionesZalvotiaPage": return new AportacionesZalvotiaPage();
                // Null tells Navigate there is nothing to push.
                default: return null;
            }
        }
        #endregion
    }
}
