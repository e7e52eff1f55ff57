/*
 * Shows the statement of one loan or service account for a chosen year: a summary block plus that
 * year's transactions, whose rows expand on selection. The constructor sets AnioTransaccion to the
 * current year and starts LoadResumen and LoadTransaccionesPrestamo without awaiting them. Each
 * load reads the first stored user and parameter rows and calls its own endpoint with the account
 * number and Codigo. VerDetallePrestamoCommand validates a year typed by the user and reloads only
 * the transactions, while Refresh reloads both parts for the year in AnioTransaccion.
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
    public class EstadoCuentaPrestamoViewModel : INotifyPropertyChanged
    {
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;

        /// <summary>
        /// Account number passed in by the opener; it goes into both requests and is reused by
        /// Refresh.
        /// </summary>
        int NumCuenta;

        /// <summary>
        /// Type code passed in by the opener and sent as i_tipo on every request.
        /// </summary>
        string Codigo;

        string Producto;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<EstadoCuentaPrestamoItemViewModel> ECPrestamo { get; set; }

        /// <summary>
        /// Year as text, bound to user input. It is a plain auto-property, so changes made in code
        /// are not announced to the view.
        /// </summary>
        public string AnioTransaccion { get; set; }

        string saldoP;
        string abonoCapitalP;
        string interesP;
        string sDDP;
        string totalPagadoP;
        string nombres;
        string tipoPrestamo;

        /// <summary>
        /// Used by the summary setters; CallerMemberName fills the name when it is omitted,
        /// although the setters pass nameof explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public EstadoCuentaPrestamo PreviousSelectedPerson { get; set; }

        EstadoCuentaPrestamo _selectedPerson { get; set; }
        public EstadoCuentaPrestamo SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                if (this._selectedPerson != value)
                {
                    _selectedPerson = value;
                    this.ExpandOrCollapseSeledItem();
                }
            }
        }

        /// <summary>
        /// Collapses the row of the previous selection and expands the new one, both found by
        /// Numero. PreviousSelectedPerson then remembers the new choice, or null when the selection
        /// is cleared.
        /// </summary>
        void ExpandOrCollapseSeledItem()
        {
            if (PreviousSelectedPerson != null)
                this.ECPrestamo.Where((t) => t.Numero == PreviousSelectedPerson.Numero).FirstOrDefault().IsVisible = false;

            if (SelectedPerson != null)
                this.ECPrestamo.Where((t) => t.Numero == SelectedPerson.Numero).FirstOrDefault().IsVisible = true;
            PreviousSelectedPerson = SelectedPerson;
        }

        public EstadoCuentaPrestamoViewModel(int numCuenta, string codigo, string producto)
        {
            this.NumCuenta = numCuenta;
            this.Codigo = codigo;
            this.Producto = producto;
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.apiService = new ApiService();
            this.dataService = new DataService();
            this.ECPrestamo = new ObservableCollection<EstadoCuentaPrestamoItemViewModel>();
            // DateTime.Today supplies the default year; a date in 2024, for example, gives
            // AnioTransaccion "2024", so the first list shows the current year's transactions.
            var anio = DateTime.Today;
            this.AnioTransaccion = anio.Year.ToString();
            // The summary takes the account number as a string; both calls start concurrently and
            // fill their properties independently.
            this.LoadResumen(numCuenta.ToString(), codigo);
            this.LoadTransaccionesPrestamo(AnioTransaccion, this.Codigo);

        }

        public string SaldoP
        {
            get
            {
                return this.saldoP;
            }
            set
            {
                if (this.saldoP != value)
                {
                    this.saldoP = value;
                    this.OnPropertyChanged(nameof(SaldoP));
                }
            }
        }

        public string AbonoCapitalP
        {
            get
            {
                return this.abonoCapitalP;
            }
            set
            {
                if (this.abonoCapitalP != value)
                {
                    this.abonoCapitalP = value;
                    this.OnPropertyChanged(nameof(AbonoCapitalP));
                }
            }
        }

        public string InteresP
        {
            get
            {
                return this.interesP;
            }
            set
            {
                if (this.interesP != value)
                {
                    this.interesP = value;
                    this.OnPropertyChanged(nameof(InteresP));
                }
            }
        }

        public string SSDP
        {
            get
            {
                return this.sDDP;
            }
            set
            {
                if (this.sDDP != value)
                {
                    this.sDDP = value;
                    this.OnPropertyChanged(nameof(SSDP));
                }
            }
        }

        public string TotalPagadoP
        {
            get
            {
                return this.totalPagadoP;
            }
            set
            {
                if (this.totalPagadoP != value)
                {
                    this.totalPagadoP = value;
                    this.OnPropertyChanged(nameof(TotalPagadoP));
                }
            }
        }

        public string NOMBRES
        {
            get
            {
                return this.nombres;
            }
            set
            {
                if (this.nombres != value)
                {
                    this.nombres = value;
                    this.OnPropertyChanged(nameof(NOMBRES));
                }
            }
        }

        public string TipoPrestamo
        {
            get
            {
                return this.tipoPrestamo;
            }
            set
            {
                if (this.tipoPrestamo != value)
                {
                    this.tipoPrestamo = value;
                    this.OnPropertyChanged(nameof(TipoPrestamo));
                }
            }
        }

        /// <summary>
        /// Fetches the single summary object for the account, employee code and type, then copies
        /// its values into the bindable properties.
        /// </summary>
        private async void LoadResumen(string NumeroCuenta, string tipo)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // When offline, each load shows its own dialog, so opening the screen without a
                // connection shows the message twice.
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            string prepareMethod = string.Format("/EmpleadosC/ZALVOTIA/Get_SP_ResumenEstadoCuentaPrestamo?i_CodCuenta={0}&i_CodigoAfiliado={1}&i_tipo={2}", NumeroCuenta, user.CodigoEmpleado, tipo);
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            Response response = await this.apiService.GetSinList<ResumenEstadoCuentaPrestamo>(Params.URLBase, "/api", prepareMethod, user.TokenType,
                    user.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }

            var list = (ResumenEstadoCuentaPrestamo)response.Result;
            this.SaldoP = list.Saldo;
            this.InteresP = list.Interes;
            this.AbonoCapitalP = list.AbonoCapital;
            this.SSDP = list.SSD;
            this.TotalPagadoP = list.TotalPagado;
            // TipoPrestamo shows the code returned by the server, not the code this view model was
            // opened with.
            this.NOMBRES = list.Nombres.ToString();
            this.TipoPrestamo = list.codigo;
        }


        /// <summary>
        /// Loads the transactions of one year; anio comes either from the constructor default or
        /// from the user entry validated by VerDetallePrestamo.
        /// </summary>
        private async void LoadTransaccionesPrestamo(string anio, string tipo)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            // The query carries account, employee code, year and type, so changing only the year
            // yields a different list for the same account.
            string prepareMethod = string.Format("/EmpleadosC/ZALVOTIA/Get_SP_EstadoCuentaPrestamos?i_CodCuenta={0}&i_CodigoAfiliado={1}&anio={2}&i_tipo={3}", this.NumCuenta.ToString(), user.CodigoEmpleado, anio, tipo);
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            Response response = await this.apiService.Get<EstadoCuentaPrestamo>(Params.URLBase, "/api", prepareMethod, user.TokenType,
                    user.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }

            this.ReloadTCuentasAportaciones((List<EstadoCuentaPrestamo>)response.Result);
            // An empty result still clears the old rows first and then tells the user that nothing
            // was found for that year.
            if (ECPrestamo.Count == 0)
            {
                await this.dialogService.ShowMessage("Notificación", "No se encontro ninguna transacción para este año");
            }
        }

        private void ReloadTCuentasAportaciones(List<EstadoCuentaPrestamo> responseResult)
        {
            this.ECPrestamo.Clear();
            // The previous selection belonged to the replaced rows; clearing it keeps the next
            // selection from looking up that old Numero in the new list.
            this.PreviousSelectedPerson = null;
            foreach (var item in responseResult)
            {
                this.ECPrestamo.Add(new EstadoCuentaPrestamoItemViewModel
                {
                    SSD = item.SSD,
                    AbonoCapital = item.AbonoCapital,
                    FechaTrans = item.FechaTrans,
                    Intereses = item.Intereses,
                    Numero = item.Numero,
                    Observacion = item.Observacion,
                    Otorgado = item.Otorgado,
                    OtrosCargos = item.OtrosCargos,
                    Tipo_Transaccion = item.Tipo_Transaccion,

                });
            }
        }

        public ICommand VerDetallePrestamoCommand
        {
            get
            {
                return new RelayCommand(VerDetallePrestamo);
            }
        }

        /// <summary>
        /// Validates AnioTransaccion before reloading only the transactions; the summary is left as
        /// it is.
        /// </summary>
        private async void VerDetallePrestamo()
        {
            // All returns true for an empty string, so an empty entry passes this test and is
            // caught by the next one. "2023" passes both checks, while "20a3" stops here.
            // Char.IsNumber also accepts other Unicode numeric characters.
            if (!AnioTransaccion.ToCharArray().All(Char.IsNumber))
            {
                await this.dialogService.ShowMessage("Advertencia", "El campo monto solo permite ingreso de numeros.");
                return;
            }
            if (string.IsNullOrEmpty(AnioTransaccion) || AnioTransaccion.Contains("."))
            {
                await this.dialogService.ShowMessage("Advertencia", "Debe ingresar un año para poder ver las aportaciones.");
                return;
            }


            this.LoadTransaccionesPrestamo(this.AnioTransaccion, this.Codigo);


        }

        bool isRefreshing;
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }
        public void Refresh()
        {
            // Without a year there is nothing to query, so the refresh does nothing and
            // IsRefreshing is not touched.
            if (string.IsNullOrEmpty(AnioTransaccion))
            {
                return;
            }
            // As in the constructor, the loads are not awaited, so IsRefreshing is back to false
            // right after they start.
            this.IsRefreshing = true;
            this.LoadResumen(NumCuenta.ToString(), this.Codigo);
            this.LoadTransaccionesPrestamo(AnioTransaccion, this.Codigo);
            this.IsRefreshing = false;
        }
        /// <summary>
        /// Notifies the view directly, and only when the value actually changes.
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
