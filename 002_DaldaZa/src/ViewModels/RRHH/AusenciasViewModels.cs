/*
 * Loads the current employee's absence records from the web API and shows them as a bindable list.
 * The constructor creates its services and an empty AusenciasItems, then starts MostrarAusencias
 * without awaiting it, so construction returns before any data arrives and the list fills later.
 * MostrarAusencias checks connectivity, reads the first stored user and parameter rows from
 * SQLite, calls the API and hands the returned list to ReloadAusencias, which copies each record
 * into a new item. A failure at any step shows a dialog and leaves the list as it was.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Models.RRHH;
using DaldaZa.Services;

namespace DaldaZa.ViewModels.RRHH
{
    public class AusenciasViewModels : INotifyPropertyChanged
    {
        #region Atributos
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Atributos Foo

        private bool isRefreshing;
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        // This method is called by the Set accessor of each property.
        // The CallerMemberName attribute that is applied to the optional propertyName
        // parameter causes the property name of the caller to be substituted as an argument.
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so setting the same value
        /// twice notifies once.
        /// </summary>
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

        public ObservableCollection<AusenciasItemViewModels> AusenciasItems
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public AusenciasViewModels()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            //inicializacion de la lista ordenesItems
            AusenciasItems = new ObservableCollection<AusenciasItemViewModels>();
            //Carga Inicial por defecto de estados
            MostrarAusencias();
        }
        #endregion
        #region Metodos
        /// <summary>
        /// Started from the constructor without await, so it completes after construction. It
        /// expects SQLite to hold a user row with CodigoEmpleado and token data and a parameter row
        /// with URLBase, and it uses the first row of each.
        /// </summary>
        private async void MostrarAusencias()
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

            // The employee code goes into the query string as it is; for example, CodigoEmpleado
            // 123 gives /EmpleadosC/RRHH/API_RRR_rpe_ausencias?i_codigoEmpleado=123.
            string controlador = $"/EmpleadosC/RRHH/API_RRR_rpe_ausencias?i_codigoEmpleado={user.CodigoEmpleado}";

            //cargamos la respuesta del api
            Response response = await apiService.Get<Ausencias>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //si la respuesta no fue la exitosa desde el api
            if (!response.IsSuccess)
            {
                // An unsuccessful response keeps the existing items, because nothing is cleared
                // before this message.
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            //recargamos las ausencias
            ReloadAusencias((List<Ausencias>)response.Result);
        }

        /// <summary>
        /// Clears first, so a repeated load replaces the items instead of adding to them. Each
        /// Ausencias is copied into a new item one field at a time, seven fields in all, so a field
        /// added to Ausencias must also be added here to reach the list. An empty result leaves the
        /// list empty.
        /// </summary>
        private void ReloadAusencias(List<Ausencias> result)
        {
            AusenciasItems.Clear();

            foreach (Ausencias a in result)
            {
                AusenciasItems.Add(new AusenciasItemViewModels
                {
                    REP_DESDE = a.REP_DESDE,
                    REP_DIAS = a.REP_DIAS,
                    REP_HASTA = a.REP_HASTA,
                    REP_ANIO = a.REP_ANIO,
                    REP_HORAS = a.REP_HORAS,
                    REP_MOTIVO = a.REP_MOTIVO,
                    REP_TIPO = a.REP_TIPO
                });
            }
        }
        #endregion

    }
}
