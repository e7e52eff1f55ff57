/*
 * Shows the statement of one fixed-term account: a summary block and a list of transactions whose
 * rows expand when selected. The constructor stores the account number and immediately starts
 * LoadResumen and LoadTransacciones. Both are async void and run side by side; each reads the
 * first stored user and parameter rows, calls its own endpoint, and fills either the bindable
 * summary properties or ECTransacionesPLZF. Selection is tracked through SelectedPerson and
 * PreviousSelectedPerson so that one row at a time shows its details, and Refresh repeats both
 * loads.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class EstadoCuentaPlazofijoViewModel : INotifyPropertyChanged
    {
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        /// <summary>
        /// Account number sent to both endpoints and kept for Refresh; codigo and producto are
        /// stored alongside it.
        /// </summary>
        int numCuenta;
        string codigo;
        string producto;
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<EstadoCuentaPlazofijoItemViewModel> ECTransacionesPLZF { get; set; }
        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot lead to invoking null.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        string nombres;
        public string Nombres
        {
            get
            {
                return this.nombres;
            }
            set
            {
                // Every summary setter follows this pattern: only a changed value is stored and
                // announced to the view.
                if (nombres != value)
                {
                    nombres = value;
                    this.OnPropertyChanged(nameof(Nombres));
                }
            }
        }

        string saldo;
        public string Saldo
        {
            get
            {
                return this.saldo;
            }
            set
            {
                if (saldo != value)
                {
                    saldo = value;
                    this.OnPropertyChanged(nameof(Saldo));
                }
            }
        }

        string interes;
        public string Interes
        {
            get
            {
                return this.interes;
            }
            set
            {
                if (interes != value)
                {
                    interes = value;
                    this.OnPropertyChanged(nameof(Interes));
                }
            }
        }

        string cantidadDeposito;
        public string CantidadDeposito
        {
            get
            {
                return this.cantidadDeposito;
            }
            set
            {
                if (cantidadDeposito != value)
                {
                    cantidadDeposito = value;
                    this.OnPropertyChanged(nameof(CantidadDeposito));
                }
            }
        }

        string moneda;
        public string Moneda
        {
            get
            {
                return this.moneda;
            }
            set
            {
                if (moneda != value)
                {
                    moneda = value;
                    this.OnPropertyChanged(nameof(Moneda));
                }
            }
        }

        string tasaInteres;
        public string TasaInteres
        {
            get
            {
                return this.tasaInteres;
            }
            set
            {
                if (tasaInteres != value)
                {
                    tasaInteres = value;
                    this.OnPropertyChanged(nameof(TasaInteres));
                }
            }
        }

        string fechainicio;
        public string FechaInicio
        {
            get
            {
                return this.fechainicio;
            }
            set
            {
                if (fechainicio != value)
                {
                    fechainicio = value;
                    this.OnPropertyChanged(nameof(FechaInicio));
                }
            }
        }

        string fechaFin;
        public string FechaFin
        {
            get
            {
                return this.fechaFin;
            }
            set
            {
                if (fechaFin != value)
                {
                    fechaFin = value;
                    this.OnPropertyChanged(nameof(FechaFin));
                }
            }
        }

        /// <summary>
        /// Both loads start here and are not awaited, so the object is returned with empty fields.
        /// The view updates as each response arrives, in whichever order they finish.
        /// </summary>
        public EstadoCuentaPlazofijoViewModel(int numCuenta, string codigo, string producto)
        {
            this.numCuenta = numCuenta;
            this.codigo = codigo;
            this.producto = producto;
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.apiService = new ApiService();
            this.dataService = new DataService();
            this.ECTransacionesPLZF = new ObservableCollection<EstadoCuentaPlazofijoItemViewModel>();

            this.LoadResumen(numCuenta);
            this.LoadTransacciones(numCuenta);
        }

        private async void LoadResumen(int i_Cuenta)
        {

            // When offline, each load shows its own dialog, so constructing the view model without
            // a connection produces two error messages.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            string prepareMethod = string.Format("/EmpleadosC/ZALVOTIA/Get_Sp_ResumenEstadoCuentaPLZF?i_CodigoAfiliado={0}&i_CodCuenta={1}", user.CodigoEmpleado, i_Cuenta);
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // GetSinList returns a single object in Result, which is cast below to
            // ResumenEstadoCuentaPLZF; the query combines the user's employee code with the
            // account number.
            Response response = await this.apiService.GetSinList<ResumenEstadoCuentaPLZF>(Params.URLBase, "/api", prepareMethod, user.TokenType,
                    user.AccessToken);
            
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }

            var list = (ResumenEstadoCuentaPLZF)response.Result;
            this.Nombres = list.Nombres;
            this.Saldo = list.saldo;
            this.Interes = list.interes;
            this.Moneda = list.Moneda;
            // The deposit amount uses its default ToString. The dates go through the "{0:d}"
            // format item, which for DateTime values is the current culture's short date pattern,
            // so 5 March 2024 shows as 3/5/2024 under en-US.
            this.CantidadDeposito = list.Cantidad_Deposito.ToString();
            this.FechaFin = string.Format("{0:d}", list.Fecha_Vencimineto);
            this.FechaInicio = string.Format("{0:d}", list.Fecha_Inicio);
        }

        private async void LoadTransacciones(int i_cuenta)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            // Transactions are queried by account number alone, whereas the summary also sends the
            // employee code.
            string prepareMethod = string.Format("/EmpleadosC/ZALVOTIA/Get_SP_EstadoCuentaPLZF?i_CodCuenta={0}", i_cuenta);
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            Response response = await this.apiService.Get<EstadoCuentaPLZF>(Params.URLBase, "/api", prepareMethod, user.TokenType,
                    user.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // The notification comes only after the collection has been rebuilt, so a successful
            // but empty response still clears the previous rows before telling the user.
            this.ReloadTCuentasAHN((List<EstadoCuentaPLZF>)response.Result);
            if (ECTransacionesPLZF.Count == 0)
            {
                await this.dialogService.ShowMessage("Notificación", "No se encontro ningun registro");
            }
        }

        /// <summary>
        /// Replaces the rows with fresh item view models, copying the six displayed fields from
        /// each response entry.
        /// </summary>
        private void ReloadTCuentasAHN(List<EstadoCuentaPLZF> responseResult)
        {
            this.ECTransacionesPLZF.Clear();
            foreach (var item in responseResult)
            {
                this.ECTransacionesPLZF.Add(new EstadoCuentaPlazofijoItemViewModel
                {
                    Cantidad_Trans = item.Cantidad_Trans,
                    FechaTrans = item.FechaTrans,
                    Saldo_Total = item.Saldo_Total,
                    Interes_Ganado = item.Interes_Ganado,
                    Numero = item.Numero,
                    Observacion = item.Observacion,

                });
            }
        }
        /// <summary>
        /// Last selected transaction, kept so its row can be collapsed when another one is picked.
        /// </summary>
        public EstadoCuentaPLZF PreviousSelectedPerson { get; set; }

        EstadoCuentaPLZF _selectedPerson { get; set; }
        public EstadoCuentaPLZF SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                // Assigning the same object again leaves the rows untouched, because the expand
                // logic runs only on a change.
                if (this._selectedPerson != value)
                {
                    _selectedPerson = value;
                    this.ExpandOrCollapseSeledItem();
                }
            }
        }

        /// <summary>
        /// Rows are matched by Numero rather than by reference because the selection is typed as
        /// the model. The old row is collapsed before the new one is expanded, so if both share a
        /// Numero the row ends up visible. Setting SelectedPerson to null collapses the previous
        /// row and clears the remembered selection.
        /// </summary>
        void ExpandOrCollapseSeledItem()
        {
            if (PreviousSelectedPerson != null)
            {
                var previous = this.ECTransacionesPLZF.Where((t) => t.Numero == PreviousSelectedPerson.Numero).FirstOrDefault();
                if (previous != null)
                    previous.IsVisible = false;
            }

            if (SelectedPerson != null)
            {
                var current = this.ECTransacionesPLZF.Where((t) => t.Numero == SelectedPerson.Numero).FirstOrDefault();
                if (current != null)
                    current.IsVisible = true;
            }
            PreviousSelectedPerson = SelectedPerson;
        }
        bool isRefreshing;
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }
        /// <summary>
        /// The loads are started without awaiting, so IsRefreshing returns to false as soon as both
        /// requests are launched rather than when their data arrives.
        /// </summary>
        public void Refresh()
        {
            this.IsRefreshing = true;
            this.LoadResumen(numCuenta);
            this.LoadTransacciones(numCuenta);
            this.IsRefreshing = false;
        }
        /// <summary>
        /// Raises PropertyChanged directly instead of through OnPropertyChanged, with the same
        /// effect: the view is notified only on a real change.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return this.isRefreshing;
            }
            set
            {
                if (this.isRefreshing != value)
                {
                    this.isRefreshing = value;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }

                }
            }
        }
    }
}
