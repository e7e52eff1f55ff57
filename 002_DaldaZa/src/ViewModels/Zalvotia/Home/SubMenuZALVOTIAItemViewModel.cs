/*
 * Represents one submenu item carrying the MenuOpciones fields. When its command runs, it compares
 * Codigo with five fixed codes. On a match it places a new view model for that screen on the
 * MainViewModel singleton, then navigates to the page by name, so the page finds its view model
 * already set. A code that matches none of the five does nothing.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels.Zalvotia.Home
{
    /// <summary>
    /// One entry of the ZALVOTIA submenu; its Codigo decides which screen opens.
    /// </summary>
    public class SubMenuZALVOTIAItemViewModel : MenuOpciones
    {
        #region Atributos
        NavigationService navigationService;
        #endregion

        #region Constructores
        public SubMenuZALVOTIAItemViewModel()
        {
            navigationService = new NavigationService();
        }
        #endregion

        #region Comandos
        public ICommand SelectOpcionCommand
        {
            get
            {
                // Every read of the property builds a new RelayCommand around SelectOpcion.
                return new RelayCommand(SelectOpcion);
            }
        }

        private async void SelectOpcion()
        {
            // These are separate ifs rather than else-ifs, but Codigo holds one string and the
            // five literals differ, so at most one branch runs.
            if (Codigo == "CalPS01")
            {
                MainViewModel.GetInstance().CalculadoraPSJAMZ = new CalculadoraPrestamosServiciosViewModel();
                await navigationService.Navigate("CalculadoraPrestamosPage");
            }
            if (Codigo == "CalAho02")
            {
                MainViewModel.GetInstance().CalculadoraAhorro = new CalculadoraAhorroViewModel();
                await navigationService.Navigate("CalculadoraAhorroPage");
            }
            if (Codigo == "SolZal03")
            {
                MainViewModel.GetInstance().ZalvotiaSolicitudes = new SolicitudesZALVOTIAViewModel();
                await navigationService.Navigate("SolicitudesZALVOTIA");
            }
            if (Codigo == "EstCta04")
            {
                MainViewModel.GetInstance().ZalvotiaEstadoCuenta = new EstadoCuentaViewModel();
                await navigationService.Navigate("EstadoCuenta");
            }
            if (Codigo == "IngApo05")
            {
                MainViewModel.GetInstance().IngAportZALVOTIA = new IngresosAportacionesZalvotiaViewModel();
                await navigationService.Navigate("AportacionesZalvotiaPage");
            }
        }
        #endregion
    }
}
