/*
 * Lists an employee's deductions for one category between two dates and totals them. The
 * constructor starts getIngreso, which fetches the Vacaciones record for today and copies its
 * Desde date into FechaInicial. It then sets FechaFinal to today and starts CatDeducciones, which
 * fills the category list. Once a category is selected, choosing another category or changing
 * either date calls CargarDeducciones. That method queries the API and hands the rows to
 * ReloadDeducciones, which rebuilds DetalleDeducciones and sets the TotalSum text. All requests
 * use the first stored user and parameter rows and are not awaited, so results arrive in whatever
 * order the server answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Models.RRHH;
using DaldaZa.Services;
using DaldaZa.Models;
using DaldaZa.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Plugin.Connectivity;

namespace DaldaZa.ViewModels
{
    public class DeduccionesVariasViewmodel : INotifyPropertyChanged
    {
        #region ATTRIBUTES
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        bool isRefreshing;
        /// <summary>
        /// Both dates start at DateTime's default value. FechaFinal becomes today in the
        /// constructor, while FechaInicial is set only when getIngreso's request succeeds.
        /// </summary>
        DateTime _fechaInicial;
        DateTime _fechaFinal;
        /// <summary>
        /// Running sum used only inside ReloadDeducciones, which resets it to zero after formatting
        /// TotalSum.
        /// </summary>
        decimal TotalDeduccion;
        string _totalSum;
        #endregion

        #region Propierties
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local before the null check. CallerMemberName fills in the
        /// calling member's name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }
            }
        }

        /// <summary>
        /// The reload sits inside the PropertyChanged null check, so with no subscriber the new
        /// date is only stored. With a subscriber and a selected category, it queries with the new
        /// start date and the current end date.
        /// </summary>
        public DateTime FechaInicial
        {
            get { return _fechaInicial; }
            set
            {
                if (_fechaInicial != value)
                {
                    _fechaInicial = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(FechaInicial)));

                        if (SelectedCategoria != null) 
                        {
                            CargarDeducciones(FechaInicial, FechaFinal, SelectedCategoria.tdc_codigo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors FechaInicial: the same subscriber and category conditions apply, and the query
        /// uses the current start date with the new end date.
        /// </summary>
        public DateTime FechaFinal
        {
            get { return _fechaFinal; }
            set
            {
                if (_fechaFinal != value)
                {
                    _fechaFinal = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(FechaFinal)));

                        if (SelectedCategoria != null)
                        {
                            CargarDeducciones(FechaInicial, FechaFinal, SelectedCategoria.tdc_codigo);
                        }
                    }
                }
            }
        }

        public string TotalSum
        {
            get { return _totalSum; }
            set
            {
                if (_totalSum != value)
                {
                    _totalSum = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(TotalSum)));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilt in place by ReloadDeducciones after each successful query.
        /// </summary>
        public ObservableCollection<DeduccionesVariasItemViewmodel> DetalleDeducciones
        {
            get;
            set;
        }

        /// <summary>
        /// Filled by CatDeducciones, which is started from the constructor, with items built field
        /// by field.
        /// </summary>
        public ObservableCollection<CategoriasDeduccionesItemViewmodel> CategoriasDeducciones
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        public DeduccionesVariasViewmodel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            DetalleDeducciones = new ObservableCollection<DeduccionesVariasItemViewmodel>();
            CategoriasDeducciones = new ObservableCollection<CategoriasDeduccionesItemViewmodel>();
            // getIngreso is not awaited, so FechaFinal is set and CatDeducciones starts before
            // FechaInicial arrives. No category is selected yet, so neither date assignment
            // triggers a deduction query here.
            getIngreso();
            FechaFinal = DateTime.Today;
            CatDeducciones();
        }
        #endregion

        #region Methods
        private async void getIngreso()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            // InvariantCulture is needed because "/" in a custom format stands for the culture's
            // date separator. The invariant culture keeps it a slash, giving year/month/day.
            DateTime startDate = DateTime.Today;
            string fecha = startDate.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var url1 = $"/EmpleadosC/RRHH/API_RRHH_rpe_vacaciones_acumuladas_web?codigoEmpleado={user.CodigoEmpleado}&fecha={fecha}";


            // GetSinList's Result is cast to a single Vacaciones rather than to a list.
            var responsev = await apiService.GetSinList<Vacaciones>(
                parameter.URLBase,
                "/api",
                url1, user.TokenType, user.AccessToken);

            if (!responsev.IsSuccess)
            {
                await dialogService.ShowMessage("Error", responsev.Message);
                return;
            }

            var respmodelv = (Vacaciones)responsev.Result;

            // Desde is nullable, and .Value requires the server to return a date. If a category
            // was already selected by then, this assignment also triggers a deduction query.
            FechaInicial = respmodelv.Desde.Value;
        }

        private async void CatDeducciones()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var url = $"/EmpleadosC/RRHH/API_CategoriasDeducciones?CodigoEmpleado={user.CodigoEmpleado}";

            var response = await apiService.Get<CategoriasDeducciones>(
               parameter.URLBase,
               "/api",
               url,user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // A failed request shows a message and leaves CategoriasDeducciones as it was.
            ReloadCategorias((List<CategoriasDeducciones>)response.Result);
        }

        /// <summary>
        /// Clears the list first, then copies four fields of each category into a new item.
        /// </summary>
        private void ReloadCategorias(List<CategoriasDeducciones> result)
        {            
            CategoriasDeducciones.Clear();
            foreach (var column in result)
            {
                CategoriasDeducciones.Add(new CategoriasDeduccionesItemViewmodel
                {
                    tdc_descripcion = column.tdc_descripcion,
                    Moneda = column.Moneda,
                    tdc_codigo = column.tdc_codigo,
                    Total = column.Total

                });
            }
        }
        #endregion

        #region Selected
        CategoriasDeducciones _categorias;

        /// <summary>
        /// A new non-null category copies its tdc_codigo into CodigoCategoria and queries with the
        /// current dates. Setting null only stores it and keeps the listed deductions.
        /// </summary>
        public CategoriasDeducciones SelectedCategoria
        {
            set
            {
                if (_categorias != value)
                {
                    _categorias = value;
                    OnPropertyChanged("SelectedCategoria");

                    if (_categorias != null)
                    {
                        this.CodigoCategoria = SelectedCategoria.tdc_codigo;
                        CargarDeducciones(FechaInicial, FechaFinal, CodigoCategoria);
                    }
                }
            }
            get
            {
                return _categorias;
            }
        }

        /// <summary>
        /// Public field updated by SelectedCategoria. The date setters read
        /// SelectedCategoria.tdc_codigo directly instead of this field.
        /// </summary>
        public short CodigoCategoria; 

        /// <summary>
        /// Declared async void, so quick date or category changes start overlapping calls that each
        /// run to completion. Whichever response is processed last determines the list and the
        /// total.
        /// </summary>
        private async void CargarDeducciones(DateTime i_fechaInicial, DateTime i_FechaFinal, int CodigoDeduccion)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Both dates are cut to their date part and formatted year/month/day invariantly. The
            // final parameter interpolates the literal 1.
            var url = $"/EmpleadosC/RRHH/API_DeduccionesVarias_fecha?i_fechaInicial={i_fechaInicial.Date.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)}&i_FechaFinal={i_FechaFinal.Date.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)}&CodigoDeduccion={CodigoDeduccion}&CodigoEmpleado={user.CodigoEmpleado}&Codigoopcion={1}";


            var response = await apiService.Get<DetalleDeduccionesVarias>(
                   parameter.URLBase,
                   "/api",
                   url, user.TokenType, user.AccessToken);

            // On failure the previous deductions and TotalSum stay as they were.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
           
            ReloadDeducciones((List<DetalleDeduccionesVarias>)response.Result);
        }

        /// <summary>
        /// Clears the list, re-adds each row with eleven copied fields, and sums Total as it goes.
        /// </summary>
        private void ReloadDeducciones(List<DetalleDeduccionesVarias> result)
        {
            DetalleDeducciones.Clear();
            foreach (var column in result)
            {
                DetalleDeducciones.Add(new DeduccionesVariasItemViewmodel
                {
                    dss_valor = column.dss_valor,
                    Anio = column.Anio,
                    dss_valor_patronal = column.dss_valor_patronal,
                    Mes = column.Mes,
                    Moneda = column.Moneda,
                    ppl_codigo_planilla = column.ppl_codigo_planilla,
                    ppl_fecha_fin = column.ppl_fecha_fin,
                    tdc_codigo = column.tdc_codigo,
                    tdc_descripcion = column.tdc_descripcion,
                    Total = column.Total,
                    tpl_codigo_visual = column.tpl_codigo_visual
                });

                // Total is nullable and read with .Value, so every row must carry a total.
                TotalDeduccion += column.Total.Value;
            }
            
            // The N format uses the current culture with two decimals by default. A sum of 1234.5
            // shows as "TOTAL: 1,234.50" under an English culture, and an empty result gives
            // "TOTAL: 0.00".
            TotalSum = string.Format("TOTAL: {0:N}", TotalDeduccion);
            // Resetting here makes the next reload start from zero instead of adding onto this
            // total.
            TotalDeduccion = 0;
        }
        #endregion
    }
}
