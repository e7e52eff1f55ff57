/*
 * Loan and service payment calculator. On construction it fetches two lists of types from the same
 * API endpoint: operation 1 fills Tprestamos and, only if that succeeds, operation 2 fills
 * TServicio. Choosing a type copies its yearly rate into TASAPRESTAMO or TASASERVICIO. The user
 * types an amount and a term in months into bound text, and the CalcularPrestamo or
 * CalcularSERVICIO command checks them and shows the PMT result in CuotaMensualP or CuotaMensualS.
 * The two calculators share only the services and the PMT formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace DaldaZa.ViewModels
{
    public class CalculadoraPrestamosServiciosViewModel : INotifyPropertyChanged
    {
        #region Servicios
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region atributos
        /// <summary>
        /// CalcularP and CalcularS check these selection fields, not the rates, to tell whether a
        /// type was chosen.
        /// </summary>
        private PrestamoServicio tprestamo;

        private PrestamoServicio tservicio;
        /// <summary>
        /// Rates copied from the selected types, in percent per year as PMT expects: 12 means 1% a
        /// month.
        /// </summary>
        private decimal? tasp;
        private decimal? tasS;
        #endregion

        #region Propiedades
        /// <summary>
        /// Raw text from the inputs. These raise no PropertyChanged, so the view writes them, but
        /// changes made in code would not reach the screen.
        /// </summary>
        public string MontoP { get; set; }
        public string PlazoP { get; set; }
        public string MontoS { get; set; }
        public string PlazoS { get; set; }

        /// <summary>
        /// Rebuilt in place by ReloadTprestamo and ReloadTServicio.
        /// </summary>
        public ObservableCollection<CalculadoraPrestamosServiciosItemViewModel> Tprestamos { get; set; }
        public ObservableCollection<CalculadoraPrestamosServiciosItemViewModel> TServicio { get; set; }
        #endregion

        #region eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region sobreescritura de eventos
        /// <summary>
        /// The setters below call this without a name, so CallerMemberName supplies it.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region constructor
        public CalculadoraPrestamosServiciosViewModel()
        {
            dialogService = new DialogService();
            navigationService = new NavigationService();
            apiService = new ApiService();
            dataService = new DataService();

            Tprestamos = new ObservableCollection<CalculadoraPrestamosServiciosItemViewModel>();
            TServicio = new ObservableCollection<CalculadoraPrestamosServiciosItemViewModel>();
            // Starts the async void load, and the constructor returns before the lists are filled.
            this.LoadPrestamosServicios();
        }
        #endregion

        #region metodos asincronos
        /// <summary>
        /// Requests operation 1, then operation 2, one after the other. Going offline or a failed
        /// first response stops before the second request, so TServicio stays empty.
        /// </summary>
        private async void LoadPrestamosServicios()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            // Needs at least one stored user and parameter row; with none, FirstOrDefault returns
            // null and the API call below throws.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var url = string.Format("/EmpleadosC/ZALVOTIA/GetSP_TiposPrestamosZalvoTia?i_operacion={0}",1);
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var response = await apiService.Get<PrestamoServicio>(
            parameter.URLBase,
            "/api",
            url,
            user.TokenType,
            user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage(
                    "Error",
                    response.Message);
                return;
            }
            // The result is cast to List<PrestamoServicio>; any other type throws
            // InvalidCastException.
            ReloadTprestamo((List<PrestamoServicio>)response.Result);

            var urls = string.Format("/EmpleadosC/ZALVOTIA/GetSP_TiposPrestamosZalvoTia?i_operacion={0}", 2);
            var responses = await apiService.Get<PrestamoServicio>(
            parameter.URLBase,
            "/api",
            urls,
            user.TokenType,
            user.AccessToken);
            if (!responses.IsSuccess)
            {
                await dialogService.ShowMessage(
                    "Error",
                    responses.Message);
                return;
            }
            ReloadTServicio((List<PrestamoServicio>)responses.Result);
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Copies only Codigo, Limite, Nombre and Tasa into new items. The two Reload methods
        /// differ only in the collection they fill.
        /// </summary>
        private void ReloadTprestamo(List<PrestamoServicio> responseResult)
        {
            Tprestamos.Clear();
            foreach (var cardex in responseResult)
            {
                Tprestamos.Add(new CalculadoraPrestamosServiciosItemViewModel
                {
                    Codigo = cardex.Codigo,
                    Limite = cardex.Limite,
                    Nombre = cardex.Nombre,
                    Tasa = cardex.Tasa,
                });
            }
        }

        private void ReloadTServicio(List<PrestamoServicio> responseResult)
        {
            TServicio.Clear();
            foreach (var cardex in responseResult)
            {
                TServicio.Add(new CalculadoraPrestamosServiciosItemViewModel
                {
                    Codigo = cardex.Codigo,
                    Limite = cardex.Limite,
                    Nombre = cardex.Nombre,
                    Tasa = cardex.Tasa,
                });
            }
        }
        #endregion

        #region comandos
        /// <summary>
        /// Built anew on each read, with no CanExecute, so it is always enabled.
        /// </summary>
        public ICommand CalcularPrestamo
        {
            get
            {
                return new RelayCommand(CalcularP);
            }
        }

        /// <summary>
        /// Checks in a fixed order and stops with a message at the first failure: type selected,
        /// amount and term present, both all digits and parsable, amount above zero, rate above
        /// zero, term above zero. Only digits pass, so an amount cannot carry a decimal point or
        /// sign, and the amount check rejects only values such as "0" or "000".
        /// </summary>
        private async void CalcularP()
        {
            if (this.tprestamo == null)
            {
                await dialogService.ShowMessage("Advertencia", "Debe seleccionar un tipo de préstamo");
                return;
            }
            if (string.IsNullOrEmpty(MontoP))
            {
                await dialogService.ShowMessage("Advertencia", "Debes ingresar un monto");
                return;
            }
            if (string.IsNullOrEmpty(PlazoP))
            {
                await dialogService.ShowMessage("Advertencia", "Debes ingresar un plazo");
                return;
            }

            // char.IsNumber accepts every Unicode digit, not only ASCII 0-9, so each value is also
            // test-parsed; input that does not parse, or is too long, gets the same message.
            if (!MontoP.ToCharArray().All(char.IsNumber) || !decimal.TryParse(MontoP, out _))
            {
                await dialogService.ShowMessage("Advertencia", "El campo monto solo permite ingreso de numeros.");
                return;
            }
            if (!PlazoP.ToCharArray().All(char.IsNumber) || !int.TryParse(PlazoP, out _))
            {
                await dialogService.ShowMessage("Advertencia", "El plazo monto solo permite ingreso de numeros.");
                return;
            }
            if (decimal.Parse(MontoP) <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "El monto debe ser mayor a 0");
                return;
            }
            // A type with no rate (null) is treated like a rate of 0 and shows the message.
            if (this.TASAPRESTAMO == null || this.TASAPRESTAMO <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "La tasa debe ser mayor a 0");
                return;
            }
            // "0" passes the digit test and stops here.
            if (int.Parse(PlazoP) <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "El plazo debe ser mayor a 0");
                return;
            }
            // Rate and amount go through double for Math.Pow. The N format gives two decimals with
            // group separators, so a payment of 1234.567 shows as "1,234.57".
            CuotaMensualP = string.Format("{0:N}", PMT(Convert.ToDouble(this.TASAPRESTAMO.Value), int.Parse(PlazoP), Convert.ToDouble(decimal.Parse(MontoP))));
        }

        public ICommand CalcularSERVICIO
        {
            get
            {
                return new RelayCommand(CalcularS);
            }
        }

        /// <summary>
        /// Same checks and order as CalcularP, applied to MontoS, PlazoS and TASASERVICIO.
        /// </summary>
        private async void CalcularS()
        {
            if (this.tservicio == null)
            {
                await dialogService.ShowMessage("Advertencia", "Debe seleccionar un tipo de préstamo");
                return;
            }
            if (string.IsNullOrEmpty(MontoS))
            {
                await dialogService.ShowMessage("Advertencia", "Debes ingresar un monto");
                return;
            }
            if (string.IsNullOrEmpty(PlazoS))
            {
                await dialogService.ShowMessage("Advertencia", "Debes ingresar un plazo");
                return;
            }

            if (!MontoS.ToCharArray().All(char.IsNumber) || !decimal.TryParse(MontoS, out _))
            {
                await dialogService.ShowMessage("Advertencia", "El campo monto solo permite ingreso de numeros.");
                return;
            }
            if (!PlazoS.ToCharArray().All(char.IsNumber) || !int.TryParse(PlazoS, out _))
            {
                await dialogService.ShowMessage("Advertencia", "El plazo monto solo permite ingreso de numeros.");
                return;
            }
            if (decimal.Parse(MontoS) <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "El monto debe ser mayor a 0");
                return;
            }
            if (this.TASASERVICIO == null || this.TASASERVICIO <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "La tasa debe ser mayor a 0");
                return;
            }
            if (int.Parse(PlazoS) <= 0)
            {
                await dialogService.ShowMessage("Advertencia", "El plazo debe ser mayor a 0");
                return;
            }
            // A null rate has already been stopped by the check above.
            CuotaMensualS = string.Format("{0:N}", PMT(Convert.ToDouble(this.TASASERVICIO.Value), int.Parse(PlazoS), Convert.ToDouble(decimal.Parse(MontoS))));
        }
        /// <summary>
        /// Copies the chosen type's Tasa into TASAPRESTAMO. Clearing the selection keeps the old
        /// rate, but CalcularP checks the selection first.
        /// </summary>
        public PrestamoServicio SelectedTPrestamo
        {
            get => this.tprestamo;
            set
            {
                if (this.tprestamo != value)
                {
                    this.tprestamo = value;
                    OnPropertyChanged();
                    if (this.tprestamo != null)
                    {
                        this.TASAPRESTAMO = this.SelectedTPrestamo.Tasa;
                    }
                }
            }
        }
        /// <summary>
        /// Same as SelectedTPrestamo, feeding TASASERVICIO for CalcularS.
        /// </summary>
        public PrestamoServicio SelectedTServicio
        {
            get => this.tservicio;
            set
            {
                if (this.tservicio != value)
                {
                    this.tservicio = value;
                    OnPropertyChanged();
                    if (this.tservicio != null)
                    {
                        this.TASASERVICIO = this.SelectedTServicio.Tasa;
                    }
                }
            }
        }
        public decimal? TASAPRESTAMO
        {
            get => this.tasp;
            set
            {
                if (this.tasp != value)
                {
                    this.tasp = value;
                    OnPropertyChanged();
                }
            }
        }
        public decimal? TASASERVICIO
        {
            get => this.tasS;
            set
            {
                if (this.tasS != value)
                {
                    this.tasS = value;
                    OnPropertyChanged();
                }
            }
        }
        string cuotaP;
        string cuotaS;
        /// <summary>
        /// Written only by the Calcular methods, so a failed check leaves the previous result on
        /// screen.
        /// </summary>
        public string CuotaMensualP
        {
            get => this.cuotaP;
            set
            {
                if (this.cuotaP != value)
                {
                    this.cuotaP = value;
                    OnPropertyChanged();
                }
            }
        }
        public string CuotaMensualS
        {
            get => this.cuotaS;
            set
            {
                if (this.cuotaS != value)
                {
                    this.cuotaS = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Annuity payment: with monthly rate r = yearly / 100 / 12 and n months, payment = loan ×
        /// (r + r / ((1 + r)^n − 1)). With 12, 12 and 1000: r = 0.01, (1.01)^12 − 1 ≈ 0.126825, r /
        /// 0.126825 ≈ 0.078849, so the payment is about 88.85. A rate of 0 makes temp 0 and the
        /// result NaN; both callers reject rates at or below 0 before calling.
        /// </summary>
        public static double PMT(double yearlyInterestRate,int totalNumberOfMonths,double loanAmount)
        {
            double interestRate = Convert.ToDouble(yearlyInterestRate / 100 / 12);
            double numMonths = Convert.ToDouble(totalNumberOfMonths);
            double loan = Convert.ToDouble(loanAmount);

            //pow(doub,doub) is a system method to return the power of the first term
            double temp = Math.Pow(1 + interestRate, numMonths) - 1;
            // Equals r(1 + r)^n / ((1 + r)^n − 1), the usual form of the formula.
            double tempTwo = interestRate + (interestRate / temp);

            double monthlyPayments = tempTwo * loan;
            return monthlyPayments;
        }
        #endregion
    }
}
