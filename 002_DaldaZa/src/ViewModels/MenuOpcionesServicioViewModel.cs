/*
 * Loads the service options menu from the web API as soon as the view model is constructed and
 * exposes it as MenuOpcServ for binding. LoadAccesos runs as async void, so the constructor
 * returns before the list is filled, and the ObservableCollection reports each item as it arrives.
 * Each failure path shows a message and navigates back: no connection, an unsuccessful API
 * response, or a successful response with no options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;
using System.Linq;
using DaldaZa.Models;
using DaldaZa.Data;
using DaldaZa.Views;
using DaldaZa.Classes;
using Xamarin.Forms;


namespace DaldaZa.ViewModels
{
    public class MenuOpcionesServicioViewModel
    {
        //PROPIEDADES:
        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;

        public ObservableCollection<MenuOpcionesServicioItemViewModel> MenuOpcServ { get; set; }

        //Constructor
        public MenuOpcionesServicioViewModel()
        {
            this.MenuOpcServ = new ObservableCollection<MenuOpcionesServicioItemViewModel>();
            this.dataService = new DataService();
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            LoadAccesos();

        }

        #region Metodos

        private async void LoadAccesos()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a internet e intenta nuevamente. ");
                await this.navigationService.Back();
                return;
            }


            // Uses the first stored user row and the first parameter row. Both are expected to
            // exist, because their members are read without a null check.
            var User1 = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parametros1 = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Calls the same endpoint as the main options menu in MenuOpcionesViewModel; only
            // i_operacion differs, with 2 here against "E1" there.
            string url2 = string.Format($"/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={User1.CodigoEmpleado}&I_username={User1.UserName}&i_operacion={2}");

            // Calls the API at the stored base URL, passing the user's token type and access
            // token.
            var response5 = await this.apiService.Get<MenuOpciones>(parametros1.URLBase, "/api", url2, User1.TokenType, User1.AccessToken);

            if (response5.IsSuccess == false)
            {

                await this.dialogService.ShowMessage("Error", "El menú no fue cargado de manera correcta por favor intente nuevamente");
                await this.navigationService.Back();
                return;

            }
            // Result is cast to List<MenuOpciones>; a result of any other type throws
            // InvalidCastException here.
            this.ReloadMenu((List<MenuOpciones>)response5.Result);

            if (MenuOpcServ.Count == 0)
            {
                await this.dialogService.ShowMessage("Notificación", "No cuenta con nigun acceso a la APP, favor solicirtarlo a la cuenta de soporte_dms@empresa.example");
                await this.navigationService.Back();
            }
        }

        //Recargar lista de opciones de menu.
        private void ReloadMenu(List<MenuOpciones> result)
        {

            // Clearing first keeps the list from gaining duplicate cards if a load runs again.
            // Each API row becomes one item view model with the same four fields copied over.
            this.MenuOpcServ.Clear();

            foreach (var MenuOpc1 in result)
            {
                this.MenuOpcServ.Add(new MenuOpcionesServicioItemViewModel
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
        #endregion
    }
}
