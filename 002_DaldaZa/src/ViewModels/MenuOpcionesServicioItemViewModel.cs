/*
 * Backs one card of the service options menu, which MenuOpcionesServicioViewModel fills. Selecting
 * the card matches Codigo against four codes. On a match, it stores a new view model in the
 * corresponding MainViewModel property before navigating to its page; for example, "MOB02" sets
 * RedMobile and opens "RedMobilePage".
 */
using System;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using DaldaZa.Models;


namespace DaldaZa.ViewModels
{
    using DaldaZa.Services;

    public class MenuOpcionesServicioItemViewModel : MenuOpciones
    {

        //PROPIEDADES:
        private NavigationService navigationService;


        //CONSTRUCTOR

        public MenuOpcionesServicioItemViewModel()
        {
            this.navigationService = new NavigationService();

        }

        //comandos
        public ICommand SelectOpcionCommand
        {
            get
            {
                // Builds a new RelayCommand on every read of the property.
                return new RelayCommand(SelectOpcion);
            }
        }

        /// <summary>
        /// The codes are distinct, so at most one branch runs; any other code leaves the view
        /// unchanged.
        /// </summary>
        private async void SelectOpcion()
        {
            if (Codigo == "SAL1")
            {
                MainViewModel.GetInstance().ReportarSalones = new ReportarEquipoSalonesViewModel();
                await this.navigationService.Navigate("ReportarSalonesPage");

            }
            if (Codigo == "MOB02")
            {
                MainViewModel.GetInstance().RedMobile = new RedMobileViemModel();
                await this.navigationService.Navigate("RedMobilePage");
            }
            if (Codigo == "VIS03")
            {
                MainViewModel.GetInstance().RedVisitas = new RedVisitaViewModel();
                await this.navigationService.Navigate("RedVisitaPage");
            }

            if (Codigo == "INT04")
            {
                MainViewModel.GetInstance().FallasInternet = new ReportarFallasInternetViewModel();
                await this.navigationService.Navigate("fallasInternet");
            }

        }
    }
}
