/*
 * Backs one card of the main options menu; the card's code, display name and logo come from the
 * inherited MenuOpciones fields that MenuOpcionesViewModel fills from the API. Selecting the card
 * compares Codigo with a fixed set of codes. Most branches put a new view model into the matching
 * property of the shared MainViewModel and then navigate to a page key, so the target page finds a
 * freshly built model. A few branches only navigate, and one deletes the stored user and swaps the
 * whole main page.
 */
using System;
using System.Windows.Input;
using DaldaZa.Models;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Data;
using Xamarin.Forms;

namespace DaldaZa.ViewModels
{
    public class MenuOpcionesItemViewModel : MenuOpciones
    {
        #region Atributos
        private NavigationService navigationService;
        private DataService dataService;

        #endregion

        #region Constructor
        public MenuOpcionesItemViewModel()
        {
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
        }
        #endregion

        #region Comands

        public ICommand SelectOpcionCommand
        {
            get
            {
                return new RelayCommand(SelectOpcion);
            }
        }

        /// <summary>
        /// The checks are separate ifs rather than else-if, but every listed code is distinct, so
        /// at most one branch runs; an unknown code does nothing.
        /// </summary>
        private async void SelectOpcion()
        {
            if (this.Codigo == "Bol01")
            {
                // Assigned before navigation starts, so the shared property already holds the new
                // model when the page is shown.
                MainViewModel.GetInstance().BoletaPago = new BoletaPagoIndividualViewModel();
                await this.navigationService.Navigate("BlotePagoIndividualPage");
            }
            if (this.Codigo == "JAM02")
            {
                MainViewModel.GetInstance().MenuOpcinesZALVOTIA = new ViewModels.Zalvotia.Home.SubMenuZALVOTIA();
                await this.navigationService.Navigate("SubMenuZalvotia");
            }
            if (this.Codigo == "VAC04")
            {
                MainViewModel.GetInstance().VacacionesAcumuladas = new VacacionesViewModel();
                await this.navigationService.Navigate("VacacionesPage");
            }
            if (this.Codigo == "PER05")
            {
                MainViewModel.GetInstance().HistPermVac = new HistorialPermVacViewModel(); // llenar datos de lista y navegar a la siguiente pantalla
                await this.navigationService.Navigate("DetalleSolicitudPermisoVacacionesPage");
            }
            if (this.Codigo == "CLI03")
            {
                MainViewModel.GetInstance().Clinica = new ClinicaEmpleadoViewModel();
                await this.navigationService.Navigate("Clinica");
            }
            if (this.Codigo == "GES06")
            {
                MainViewModel.GetInstance().SubMenuOpcinesApp = new SubMenuOpcionesViewModel();
                await this.navigationService.Navigate("SubMenu");
            }

            if (this.Codigo == "SER07")
            {
                MainViewModel.GetInstance().MenuOpcinesServicio = new MenuOpcionesServicioViewModel();
                await this.navigationService.Navigate("MenuOpcionesServicioPage");

            }
            if (this.Codigo == "CRRHH08")
            {
                // No view model is prepared for this option or for "CARNE11"; the page is only
                // navigated to.
                await this.navigationService.Navigate("SolicitudConstancias");

            }
            if (this.Codigo == "EMP09")
            {
                MainViewModel.GetInstance().ListaEmp = new ListaEmpleadosViewModel();  // llenar datos y navegar a la siguiente pantalla
                await this.navigationService.Navigate("ListaEmpleados");

            }
            if (this.Codigo == "SAL08")
            {
                // Deletes the stored user from SQLite and then sets Application.Current.MainPage
                // directly, bypassing navigationService, so the current navigation stack is
                // discarded.
                DataSQLite.Instancia.BorrarUsuario();
                Xamarin.Forms.Application.Current.MainPage = new Views.ErrorAndEmpty.LocationDeniedPage();


            }
            if (Codigo == "TNTR10")
            {
                // The type is written with its full namespace here, as it is in
                // MainViewModel.AusenciasApp.
                MainViewModel.GetInstance().AusenciasApp = new DaldaZa.ViewModels.RRHH.AusenciasViewModels();
                await this.navigationService.Navigate("AusenciasPage");
            }

            if (Codigo == "CARNE11")
            {
                await this.navigationService.Navigate("CarnetEmpleado");
            }
            if (Codigo == "DEDVARIA12")
            {
                MainViewModel.GetInstance().DeduccionesVarias = new DeduccionesVariasViewmodel();
                await this.navigationService.Navigate("DeduccionesVarias");
            }
        }
        #endregion

    }
}
