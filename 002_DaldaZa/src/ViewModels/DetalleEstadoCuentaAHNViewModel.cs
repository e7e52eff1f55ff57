/*
 * Shows one savings account's summary and its current-year transactions as bindable state. The
 * constructor stores the account number and starts two loads, LoadResumen and LoadTransacciones,
 * without awaiting either, so they run side by side and either may finish first. Each load checks
 * connectivity, reads the session and base URL from the local SQLite store, and calls the API. On
 * failure a load shows a message and leaves the screen's current values untouched. Transactions
 * land in ECTransacionesAHN, SelectedPerson decides which single row is expanded, and Refresh
 * repeats both loads for the same account.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class DetalleEstadoCuentaAHNViewModel : INotifyPropertyChanged
    {

        #region Atributos
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Created once in the constructor and after that only cleared and refilled, so a bound
        /// list keeps the same collection instance across reloads.
        /// </summary>
        public ObservableCollection<DetalleEstadoCuentaAHNItemViewModel> ECTransacionesAHN { get; set; }


        /// <summary>
        /// Raises PropertyChanged with the given name. The handler is copied to a local first, so a
        /// subscriber removed between the null check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string nombres;
        public string Nombres
        {
            get
            {
                return nombres;
            }
            set
            {
                // Notifies only on a real change, so writing the same summary value again on
                // Refresh raises no event.
                if (nombres != value)
                {
                    nombres = value;
                    OnPropertyChanged("Nombres");
                }
            }
        }
        private string nombreCuenta;
        public string NombreCuenta
        {
            get
            {
                return nombreCuenta;
            }
            set
            {
                if (nombreCuenta != value)
                {
                    nombreCuenta = value;
                    OnPropertyChanged("NombreCuenta");
                }
            }
        }
        private string saldo;
        public string Saldo
        {
            get
            {
                return saldo;
            }
            set
            {
                if (saldo != value)
                {
                    saldo = value;
                    OnPropertyChanged("Saldo");
                }
            }
        }
        private string intganado;
        public string Intganado
        {
            get
            {
                return intganado;
            }
            set
            {
                if (intganado != value)
                {
                    intganado = value;
                    OnPropertyChanged("Intganado");
                }
            }
        }
        private string totalDeduccion;
        public string TotalDeduccion
        {
            get
            {
                return totalDeduccion;
            }
            set
            {
                if (totalDeduccion != value)
                {
                    totalDeduccion = value;
                    OnPropertyChanged("TotalDeduccion");
                }
            }
        }
        /// <summary>
        /// Kept from the constructor so Refresh can reload the same account.
        /// </summary>
        private int numCuenta;
        private string codigo;
        private string producto;

        #region Constructor
        public DetalleEstadoCuentaAHNViewModel(int numCuenta, string codigo, string producto)
        {
            this.numCuenta = numCuenta;
            this.codigo = codigo;
            this.producto = producto;
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            apiService = new ApiService();
            dataService = new DataService();


            ECTransacionesAHN = new ObservableCollection<DetalleEstadoCuentaAHNItemViewModel>();
            
            // Both calls return at their first await, so the constructor finishes before any data
            // arrives. The properties fill in later through change notifications.
            LoadResumen(numCuenta);
            LoadTransacciones(numCuenta);
        }
        #endregion
        

            #region Cargar Resumen

            private async void LoadResumen(int i_Cuenta)
        {
                // When offline, shows a message and returns before touching the local store or the
                // API, so the summary keeps whatever it held.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                    return;
                }
                // The employee code and token come from the first stored user row, and the server
                // root comes from the first stored parameter row. The employee code and the
                // account number both go into the query string.
                User userLocal = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                string urlQuery;
                urlQuery = $"/EmpleadosC/ZALVOTIA/Get_SP_ResumenEstadoCuentaAHN?i_CodigoAfiliado={userLocal.CodigoEmpleado}&i_CodCuenta={i_Cuenta}";
                Parameter parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
                // GetSinList pairs with the cast to a single ResumenEstadoCuentaAHn below, while
                // LoadTransacciones uses Get and casts to a List.
                var response = await apiService.GetSinList<ResumenEstadoCuentaAHn>(
                       parametro.URLBase,
                       "/api", urlQuery, userLocal.TokenType, userLocal.AccessToken);

                // On failure the API message is shown as is, and none of the five summary
                // properties change.
                if (!response.IsSuccess)
                {
                    await dialogService.ShowMessage("Error", response.Message);
                    return;
                };

                ResumenEstadoCuentaAHn Resumen = (ResumenEstadoCuentaAHn)response.Result;
                Nombres = Resumen.Nombres;
                NombreCuenta = Resumen.NombreCuenta;
                Saldo = Resumen.Saldo;
                Intganado = Resumen.Intganado;
                TotalDeduccion = Resumen.TotalDeduccion;
        }


        #endregion

        #region Cargar Transacciones
        /// <summary>
        /// Loads the account's transactions. The year in the query is the current year taken
        /// from the device clock.
        /// </summary>
        private async void LoadTransacciones(int i_cuenta)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            User userLocal = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            string urlQuery;
            // Only the account code and the year go into this query; unlike the summary, no
            // employee code is sent. For example, account 15 gives i_CodCuenta=15 followed by the
            // current year as i_anio.
            urlQuery = $"/EmpleadosC/ZALVOTIA/Get_SP_EstadoCuentaAHN?i_CodCuenta={i_cuenta}&i_anio={DateTime.Now.Year}";
            Parameter parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

          var response = await apiService.Get<EstadoCuentaAHN>(
                   parametro.URLBase,
                   "/api", urlQuery, userLocal.TokenType, userLocal.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            };

            // The result is cast to List<EstadoCuentaAHN>, matching the list form of Get, and
            // replaces the collection's contents.
            ReloadTCuentasAHN((List<EstadoCuentaAHN>)response.Result);

            // Checked after the reload, so an empty result both clears any earlier rows and tells
            // the user nothing was found for the year.
            if (ECTransacionesAHN.Count == 0)
            {

                await dialogService.ShowMessage("Notificación", "No se encontro ninguna transacción para este año");
            }
        }

        private void ReloadTCuentasAHN(List<EstadoCuentaAHN> responseResult)
        {
            // Clearing first makes a reload replace the rows instead of appending duplicates when
            // Refresh runs.
            ECTransacionesAHN.Clear();

            foreach (var item in responseResult)
            {

                // Each row is copied field by field into a new item view model, so later changes
                // to the response objects do not reach the list.
                ECTransacionesAHN.Add(new DetalleEstadoCuentaAHNItemViewModel
                {
                    

                    SaldoTotal = item.SaldoTotal,
                    Codigo_AporAHN = item.Codigo_AporAHN,
                    Cantidad_Trans = item.Cantidad_Trans,
                    Fecha_Trans = item.Fecha_Trans,
                    Intereses_Ganados = item.Intereses_Ganados,
                    Numero = item.Numero,
                    Observacion = item.Observacion,
                    Tipo_Transaccion = item.Tipo_Transaccion,
                });

            }
        }
        #endregion

        /// <summary>
        /// Remembers the last selection so the next change can collapse that row before expanding
        /// the new one.
        /// </summary>
        public EstadoCuentaAHN PreviousSelectedPerson { get; set; }

        private EstadoCuentaAHN _selectedPerson { get; set; }
        public EstadoCuentaAHN SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                // Assigning the same item again skips the toggle, so tapping the expanded row
                // again leaves it open. Selecting A and then B collapses A's row and expands B's.
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    ExpandOrCollapseSeledItem();
                }
            }
        }

        /// <summary>
        /// Rows are matched by Numero, not by reference, so the first row whose Numero equals the
        /// selected object's Numero is the one toggled.
        /// </summary>
        private void ExpandOrCollapseSeledItem()
        {
            if (PreviousSelectedPerson != null)
            { 

                var previousCorrespondingViewModel = ECTransacionesAHN.Where(t => t.Numero == PreviousSelectedPerson.Numero).FirstOrDefault();
                previousCorrespondingViewModel.IsVisible = false;

            }

            if (SelectedPerson != null)
            {
                var correspondingViewModel = ECTransacionesAHN.Where(t => t.Numero == SelectedPerson.Numero).FirstOrDefault();
                correspondingViewModel.IsVisible = true;
            }

   

            // Updated last, after both toggles, so a cleared selection records null and the next
            // choice has no row to collapse.
            PreviousSelectedPerson = SelectedPerson;
        }



        #region Comandos
        public ICommand RefreshCommand
        {
            get
            {
                // A new RelayCommand is built on each read of the property, and it only calls
                // Refresh.
                return new RelayCommand(Refresh);
            }
        }
        public void Refresh()
        {

            // Reuses the constructor's loads with the stored account number, so the summary and
            // the transactions are both fetched again in full.
            IsRefreshing = true;
            LoadResumen(numCuenta);
            LoadTransacciones(numCuenta);
            IsRefreshing = false;
        }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                // Raises the event directly instead of through OnPropertyChanged, with the same
                // only-on-change rule as the other properties.
                if (isRefreshing != value)
                {
                    isRefreshing = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this,
                            new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
        }
        #endregion

    }

}
