using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Builds the administrative submenu from the options the server returns for the current user.
    /// </summary>
    public class SubMenuOpcionesViewModel : INotifyPropertyChanged
    {
        #region Atributos
        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private bool isRefreshing;
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Propiedades Publicas
        public ObservableCollection<SubMenuOpcionesItemViewModel> SubMenuOpc 
        {
            get;
            set;
        }
        #endregion

        #region Constructores
        public SubMenuOpcionesViewModel()
        {
            dataService = new DataService();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();

            //inicializacion de la lista
            SubMenuOpc = new ObservableCollection<SubMenuOpcionesItemViewModel>();

            //Cargamos los datos del submenu
            LoadAccesosSubMenu();
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Not called anywhere in this class; the constructor and Refresh use LoadAccesosSubMenu
        /// instead.
        /// </summary>
        private async void LoadAccesos()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            //cargo al usuario desde la sqlite
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //cargo la url desde la sqlite
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The user name goes into the query string without URL encoding.
            string controlador = $"/EmpleadosC/QuavaNor/Getsp_segu_accxusu_App?i_operacion=Get&i_accion=ACC&i_usuario={user.UserName}";
            //mandamos a traer los datos de la api
            Response response = await apiService.GetSinList<AccesosZF>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //si la petición no fue realizada con exito
            if (!response.IsSuccess)
            {
                // A failed request leaves the screen without showing any message.
                await navigationService.Back();
                return;
            }

            //obtenemos el resultado
            AccesosZF accesos = (AccesosZF)response.Result;

            //si accesos es diferente de nullo
            if (accesos != null && accesos.accesos.ToString() != "")
            {
                //se cargan las reglas y se separan por coma
                Permisos.Reglasusuario = accesos.accesos.Split(',');

                // The rule numbers are checked in a fixed order, so this order is the order of the
                // menu; rule "6" is added after "8" on purpose of display order.
                if (Permisos.TieneRegla("1"))
                {
                    //agregamos a la lista el acceso a la Aprobación Orden de Compra
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación Solicitud de Compra",
                        Logo = "ic_ordenCompra.png",
                        Codigo = "AprobOC",
                    });
                }
                if (Permisos.TieneRegla("2"))
                {
                    //agregamos a la lista el acceso a la Aprobación Órdenes de Trabajo
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación Órdenes de Trabajo",
                        Logo = "ic_AprobOT.png",
                        Codigo = "AprobOT",
                    });
                }
                if (Permisos.TieneRegla("3"))
                {
                    //agregamos a la lista el acceso a la Aprobación Órdenes de Producción
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación Órdenes de Producción",
                        Logo = "ic_AprobOP.png",
                        Codigo = "AprobOP",
                    });
                }
                if (Permisos.TieneRegla("4"))
                {
                    //agregamos a la lista el acceso a la Aprobación Solcitud Tesoreria
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación Solicitudes de Tesorería",
                        Logo = "ic_AprobST.png",
                        Codigo = "AprobST",
                    });
                }
                if (Permisos.TieneRegla("5"))
                {
                    //agregamos a la lista el acceso a la Aprobación Requisiciones Inv.
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación Requisiciones Inv.",
                        Logo = "ic_AprobRI.png",
                        Codigo = "AprobRI",
                    });
                }
                if (Permisos.TieneRegla("7"))
                {
                    //agregamos a la lista el acceso a la Aprobación de Permisos y Vacaciones
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación de Permisos y Vacaciones",
                        Logo = "ic_aprovacionPermVac.png",
                        Codigo = "AprobPermVac",
                    });
                }
                if (Permisos.TieneRegla("8"))
                {
                    //agregamos a la lista el acceso a la Aprobación Asiento Diario
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Aprobación Asiento Diario",
                        Logo = "ic_AsientoDiario.png",
                        Codigo = "AsientoD",
                    });
                }
                if (Permisos.TieneRegla("6"))
                {
                    //agregamos a la lista el acceso al Seguimiento OC
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Seguimiento OC",
                        Logo = "ic_seguimiento.png",
                        Codigo = "TrackingOCSC",
                    });
                }
                if (Permisos.TieneRegla("9"))
                {
                    //agregamos a la lista el acceso a la Solicitud Pedido
                    SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                    {
                        DisplayName = "Solicitud Pedido",
                        Logo = "ic_Pedido.png",
                        Codigo = "SolPed",
                    });
                }
            }
            else
            {
                // Reached both when accesos is null and when its access string is empty.
                await dialogService.ShowMessage("Notificación", "No cuenta con los permisos suficientes para ingresar en esta área.");
                await navigationService.Back();
            }
        }
        #endregion

        #region Propiedades
        
        /// <summary>
        /// IsRefreshing must be set back to false on every exit path, otherwise the pull-to-refresh
        /// spinner keeps running.
        /// </summary>
        private async void LoadAccesosSubMenu() 
        {
            //ponemos el indicador en ON
            IsRefreshing = true;

            //verificar que hay conexión a internet
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a internet e intenta nuevamente. ");
                // Each failure path both informs the user and goes back, so the screen is never
                // left open with an empty menu.
                await navigationService.Back();
                //indicador OFF
                IsRefreshing = false;
                return;
            }
   
            //cargo al usuario desde la sqlite
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //cargo la url desde la sqlite
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //Preparamos el controlador
            string controlador = $"/Seguridad/GetSP_MenuSelbeniaEmpleado?i_CodigoEmpleado={user.CodigoEmpleado}&I_username={user.UserName}&i_operacion={"E2"}";

            //cargamos los accesos
            Response response = await apiService.Get<MenuOpciones>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //si la petición no es exitosa la consulta
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", "El menú no fue cargado de manera correcta por favor intente nuevamente");
                await navigationService.Back();
                //indicador en off
                IsRefreshing = false;
                return;
            }

            //recargo el menu
            ReloadMenu((List<MenuOpciones>)response.Result);

            //verificamos si el count esta en 0
            if(SubMenuOpc.Count == 0)
            {
                await dialogService.ShowMessage("Notificación", "No cuenta con nigun acceso a la Gestión Administrativa, favor solicirtarlo a la cuenta de soporte@empresa.example");
                await navigationService.Back();
                IsRefreshing = false;
                return;
            }

            //indicador en off
            IsRefreshing = false;
        }

        /// <summary>
        /// Clears first so that a refresh replaces the menu instead of appending duplicates.
        /// </summary>
        private void ReloadMenu(List<MenuOpciones> result)
        {
            SubMenuOpc.Clear();
            //MenuOpciones
            foreach (var M in result)
            {
                SubMenuOpc.Add(new SubMenuOpcionesItemViewModel
                {
                    Codigo = M.Codigo,
                    Cod_Opcion = M.Cod_Opcion,
                    DisplayName = M.DisplayName,
                    Logo = M.Logo
                });
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Reuses the full load, including the connectivity check and the back navigation on
        /// failure.
        /// </summary>
        public void Refresh()
        {
            LoadAccesosSubMenu();
        }


        public bool IsRefreshing
        {
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
            get
            {
                return isRefreshing;
            }
        }
        #endregion
    }
}
