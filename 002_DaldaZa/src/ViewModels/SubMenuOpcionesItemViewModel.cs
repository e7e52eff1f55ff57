/*
 * One entry of the administrative submenu, carrying the MenuOpciones fields and exposing
 * SelectOpcionCommand. SubMenuOpcionesViewModel creates these items from the menu API response and
 * copies Codigo, Cod_Opcion, DisplayName and Logo into each one. When the command runs,
 * SelectOpcion matches Codigo against fixed strings, stores a newly built view model on the shared
 * MainViewModel instance, and then navigates by page key.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class SubMenuOpcionesItemViewModel : MenuOpciones
    {
        #region Atributos
        /// <summary>
        /// Created per item, so each menu entry holds its own NavigationService instance.
        /// </summary>
        NavigationService navigationService;
        #endregion

        #region Constructores
        public SubMenuOpcionesItemViewModel()
        {
            navigationService = new NavigationService();
        }
        #endregion

        #region Comandos
        /// <summary>
        /// Each get returns a new RelayCommand bound to the same method, so no command state is
        /// kept between calls.
        /// </summary>
        public ICommand SelectOpcionCommand
        {
            get
            {
                return new RelayCommand(SelectOpcion);
            }
        }

        /// <summary>
        /// The checks are separate ifs rather than else-ifs, but the literal codes are all
        /// distinct, so at most one branch runs per tap. The comparison is exact and
        /// case-sensitive: "aprobOC" matches nothing, and a Codigo with no branch leaves the
        /// command doing nothing. Inside a branch the view model is assigned before navigation is
        /// awaited, so every selection replaces any earlier instance with a fresh one.
        /// </summary>
        private async void SelectOpcion()
        {
            if(Codigo == "AprobOC")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().AprobacionOC = new AprobOrdenCompraViewModel(0);

                //Navego
                await navigationService.Navigate("AprobOrdenCompra");
            }
            if(Codigo == "AprobPermVac")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().AprovacionEmp_permisos = new AprovacionPermisosViewModel(0);

                //Navego
                await navigationService.Navigate("AprovacionPermiosVacPage");
            }
            if(Codigo == "TrackingOCSC")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().TrackOCSC = new TrackingOCViewModel();

                //Navego
                await navigationService.Navigate("TrackingOC_SC");
            }
            if(Codigo == "AprobRI")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().MenuRequi = new MenuRequiInv();

                //Navego
                await navigationService.Navigate("MenuReqInvPage");
            }
            if (Codigo == "AprobST")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().Aprob_Tesoreria = new AprobSolcitudTesoreriaViewModel();

                //Navego
                await navigationService.Navigate("AprobSolicitudTesoreria");
            }
            if (Codigo == "AprobOT")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().AprobOT = new AprobOrdenTrabajoViewModel();

                //Navego
                await navigationService.Navigate("AprobacionOT");

            }
            if(Codigo == "SolPed")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().SolInf = new SolicitudERViewModel();

                //Navego
                await navigationService.Navigate("SolicitudERPage");

            }
            if(Codigo == "AsientoD")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().AprobAD = new AprobacionAsientoDiarioViewModel();

                //Navego
                await navigationService.Navigate("AprobacionAsientoDiarioPage");
            }
            if(Codigo == "JefxSeccInv")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().RequiInvJefe = new RequiInvJefxSecViewmodel(0);

                //Navego
                await navigationService.Navigate("RequiInvJefxSecPage");
            }
            if(Codigo == "RRHHInv")
            {
                //Preparo la navegación
                MainViewModel.GetInstance().RequiInvRRHH = new RequiInvRRHHViewmodel();

                //Navego
                await navigationService.Navigate("ReqInvRRHH");
            }
        }
        #endregion
    }
}
