/*
 * Loads the main options menu from the web API into MenuOpc and lets the view show a loading
 * indicator through IsRefreshing, the one property that raises PropertyChanged. Loading starts
 * from the constructor and runs again from RefreshCommand. Each pass sets IsRefreshing to true,
 * and each exit path (offline, failed response, empty menu or success) sets it back to false.
 * Failures and an empty result show a message and navigate back, so a failed refresh also leaves
 * this page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using DaldaZa.Services;
using System.Linq;
using DaldaZa.Models;
using DaldaZa.Data;
using DaldaZa.Views;
using DaldaZa.Classes;
using Xamarin.Forms;
using System.ComponentModel;

namespace DaldaZa.ViewModels
{
    public class MenuOpcionesViewModel : INotifyPropertyChanged
    {
        #region Events

        //Methodo necerario para lograr una interacion con la view y view model.

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region PROPIEDADES:

        private DataService dataService;

        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;

        //SECTION Refresh menu
        private bool isRefreshing;
        /// <summary>
        /// Cards shown in the menu. ReloadMenu clears and refills this same collection instance, so
        /// bindings to it stay valid.
        /// </summary>
        public ObservableCollection<MenuOpcionesItemViewModel> MenuOpc { get; set; }

        #endregion

        //Constructor
        public MenuOpcionesViewModel()
        {
            this.dataService = new DataService();
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.MenuOpc = new ObservableCollection<MenuOpcionesItemViewModel>();
            LoadAccesos();


        }

        #region Metodos

        private async void LoadAccesos()
        {
            // Set before the connectivity check, so the indicator also covers the offline path
            // until its message is dismissed.
            IsRefreshing = true;
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a internet e intenta nuevamente. ");
                await this.navigationService.Back();
                IsRefreshing = false;
                return;
            }

            var User1 = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parametros1 = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The operation value "E1" is what distinguishes this request from the service menu's
            // request to the same endpoint, which sends 2.
            string url2 = string.Format($"/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={User1.CodigoEmpleado}&I_username={User1.UserName}&i_operacion={"E1"}");

            var response5 = await this.apiService.Get<MenuOpciones>(parametros1.URLBase, "/api", url2, User1.TokenType, User1.AccessToken);

            // On failure the page is left, and IsRefreshing is cleared before returning so the
            // indicator does not stay on.
            if (!response5.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", "El menú no fue cargado de manera correcta por favor intente nuevamente");
                await this.navigationService.Back();
                IsRefreshing = false;
                return;
            }
            ReloadMenu((List<MenuOpciones>)response5.Result);

            // An empty list means the API granted the user no options, so the page is left right
            // away.
            if (MenuOpc.Count == 0)
            {
                await this.dialogService.ShowMessage("Notificación", "No cuenta con nigun acceso a la APP, favor solicirtarlo a la cuenta de soporte_dms@empresa.example");
                await this.navigationService.Back();
                IsRefreshing = false;
                return;
            }

            IsRefreshing = false;
        }

        //Recargar lista de opciones de menu.
        private void ReloadMenu(List<MenuOpciones> result)
        {

            this.MenuOpc.Clear();

            foreach (var MenuOpc1 in result)
            {
                this.MenuOpc.Add(new MenuOpcionesItemViewModel
                {
                    Codigo = MenuOpc1.Codigo,
                    Cod_Opcion = MenuOpc1.Cod_Opcion,
                    DisplayName = MenuOpc1.DisplayName,
                    Logo = MenuOpc1.Logo
                });
            }
        }




        #endregion
        #region Comandos

        /// <summary>
        /// Comado para obtener las configuraciones de la API
        /// </summary>
        public ICommand VerSettingCommand
        {
            get
            {
                // Builds a new RelayCommand on each read; VerSetting opens the settings page
                // without preparing a view model.
                return new RelayCommand(VerSetting);

            }
        }
        private async void VerSetting()
        {
            await this.navigationService.Navigate("SettingsPage");
        }

        //Section refrescar lista de cards.
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Starts a new load without waiting for it; LoadAccesos clears MenuOpc before adding the
        /// fresh cards.
        /// </summary>
        public void Refresh()
        {
            LoadAccesos();
        }

        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                // Raises PropertyChanged only when the value actually changes, so repeated false
                // assignments send no extra notifications.
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRefreshing"));

                    }
                }
            }
        }
        #endregion
    }
}
