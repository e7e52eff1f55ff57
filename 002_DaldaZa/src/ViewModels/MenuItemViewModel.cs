/*
 * Represents one side menu entry whose command acts on PageName. "LoginPage" logs the user out,
 * while "AyudaPage", "ProcMatriculaPage" and "MenuOpcionesPage" push that page. The help page
 * first gets a new GestionErroresViewModel in the shared MainViewModel.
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
    public class MenuItemViewModel
    {
        #region Atributos
        private NavigationService navigationService;
        private DataService dataService;

        #endregion

        #region Properties
        public string Icon { get; set; }

        public string Title { get; set; }
        public string PageName { get; set; }
        #endregion

        #region Constructor
        public MenuItemViewModel()
        {
            this.navigationService = new NavigationService();
            this.dataService = new DataService();


        }

        #endregion

        #region Commands
        public ICommand NavigateCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand around Navigate.
                return new RelayCommand(Navigate);
            }
        }

        private async void Navigate()
        {
            var main = MainViewModel.GetInstance();

            // Logout clears the remembered flag, deletes the stored user from SQLite and swaps the
            // main page instead of pushing a new one.
            if (this.PageName == "LoginPage")
            {
                MainViewModel.GetInstance().CurrentUser.IsRemembered = false;
                DataSQLite.Instancia.BorrarUsuario();
                this.navigationService.SetMainPage(this.PageName);


            }

            else
            {
                // A PageName that matches no case does nothing.
                switch (this.PageName)
                {
                    case "AyudaPage":
                        main.AyudaUser = new GestionErroresViewModel();
                        await this.navigationService.Navigate(this.PageName);
                        break;

                    case "ProcMatriculaPage":
                        await this.navigationService.Navigate(this.PageName);
                        break;

                    case "MenuOpcionesPage":
                        await this.navigationService.Navigate(this.PageName);
                        break;

                }

            }
        }





        #endregion
    }
}
