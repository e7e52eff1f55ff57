/*
 * Loads an employee's contribution records from one API action in three modes, selected by the
 * condicion parameter, into a summary collection and a detail collection. The constructor sets the
 * initial indicator state, stamps Filter with the current time and starts
 * LoadAportacionesZalvotia. That load requests condicion=3 for the summary and then condicion=1
 * for the detail, each with a fixed filtro value. FiltroFechaCommand runs LoadAportaciones, which
 * requests condicion=2 filtered by the date in Filter and replaces only the detail rows.
 * RefreshCommand reruns the constructor's load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using Plugin.Connectivity;

namespace DaldaZa.ViewModels
{
    public class IngresosAportacionesZalvotiaViewModel : INotifyPropertyChanged
    {
        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #endregion
        #region Atributes


        /// <summary>
        /// The indicator starts on and the content hidden. Only a fully successful
        /// LoadAportacionesZalvotia swaps them; any failure there turns the indicator off while the
        /// content stays hidden.
        /// </summary>
        private bool isRefreshing;
        private bool isIndicator;
        private bool isVisible;
        public bool IsIndicator
        {
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }

            }
            get
            {
                return this.isIndicator;
            }

        }
        public bool IsVisible
        {
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisible)));
                    }
                }

            }
            get
            {
                return this.isVisible;
            }

        }



        #endregion
        /// <summary>
        /// Plain property with no change notification; LoadAportaciones reads whatever value it
        /// holds when the filter command runs.
        /// </summary>
        public DateTime Filter { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Detail rows, replaced both by the condicion=1 load and by the date-filtered condicion=2
        /// load.
        /// </summary>
        public ObservableCollection<IngresosAportacionesZalvotiaItemViewModel> APORTACIONESJAMZ { get; set; }

        /// <summary>
        /// Summary rows from the condicion=3 request; the date filter does not touch them.
        /// </summary>
        public ObservableCollection<IngresosAportacionesZalvotiaItemViewModel> APORTACIONESJAMZRESUMEN { get; set; }

        public bool IsRefreshing
        {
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
            get
            {
                return this.isRefreshing;
            }

        }
        #region Constructors
        public IngresosAportacionesZalvotiaViewModel()
        {

            // Initial state: the indicator is shown and the content is hidden until the first load
            // succeeds.
            this.IsIndicator = true;
            this.IsVisible = false;
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            // Formatting with "G" and parsing back in the current culture drops the fraction of a
            // second; for example, 10:15:42.830 becomes 10:15:42.
            DateTime FilterLocal = Convert.ToDateTime(DateTime.Now.ToString("G"));
            Filter = FilterLocal;
            this.APORTACIONESJAMZ = new ObservableCollection<IngresosAportacionesZalvotiaItemViewModel>();
            this.APORTACIONESJAMZRESUMEN = new ObservableCollection<IngresosAportacionesZalvotiaItemViewModel>();
            // The load is async void, so the constructor returns at its first await.
            this.LoadAportacionesZalvotia();


        }
        #endregion


        #region Metodos
        private async void LoadAportaciones()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }

            // The invariant culture keeps the separators as slashes, giving day/month/four-digit
            // year whatever the device culture is.
            string FiltroVal = Filter.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Example: employee code 57 gives ?codigoEmpleado=57&condicion=2&filtro= followed by
            // the formatted date.
            var controller = $"/IngresosAportacionesZalvotia?codigoEmpleado="
                                + $"{user.CodigoEmpleado}&condicion=2&filtro={FiltroVal}";

            var response = await this.apiService.Get<AportacionesZalvotia>(
                Params.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // Lowered before the success check so the refresh spinner also stops on failure.
            this.IsRefreshing = false;

            // On failure the detail list keeps its previous rows; this method never changes
            // IsIndicator or IsVisible.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    response.Message);
                return;
            }

            this.ReloadAportacionesZalvotia((List<AportacionesZalvotia>)response.Result);
        }

        private async void LoadAportacionesZalvotia()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            // Both requests use the first stored user and parameter rows; an empty table yields
            // null, and the reads below throw.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var controller = $"/IngresosAportacionesZalvotia?codigoEmpleado="
                                + $"{user.CodigoEmpleado}&condicion=3&filtro=2017-03-19";





            var response = await this.apiService.Get<AportacionesZalvotia>(
                Params.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            this.IsRefreshing = false;

            // The summary request runs first. If it fails, the detail request is skipped, the
            // indicator is turned off and the content stays hidden.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    response.Message);

                this.IsIndicator = false;
                return;
            }

            this.ReloadAportacionesZalvotiaResumen((List<AportacionesZalvotia>)response.Result);


            // condicion=1 fills the detail list, using the same fixed filtro value.
            var controller2 = $"/IngresosAportacionesZalvotia?codigoEmpleado="
                                + $"{user.CodigoEmpleado}&condicion=1&filtro=2017-03-19";





            var response2 = await this.apiService.Get<AportacionesZalvotia>(
                Params.URLBase,
                "/api",
                controller2,
                user.TokenType,
                user.AccessToken);

            this.IsRefreshing = false;

            if (!response2.IsSuccess)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    response2.Message);
                this.IsIndicator = false;
                return;
            }

            // Only this path, after both requests have succeeded, shows the content.
            this.ReloadAportacionesZalvotia((List<AportacionesZalvotia>)response2.Result);
            this.IsIndicator = false;
            this.IsVisible = true;
        }




        /// <summary>
        /// Clears and then adds, so each load replaces the summary rows; each record is copied
        /// field by field into a new item.
        /// </summary>
        private void ReloadAportacionesZalvotiaResumen(List<AportacionesZalvotia> result)
        {

            this.APORTACIONESJAMZRESUMEN.Clear();
            foreach (var aportacionesjamz in result)
            {

                this.APORTACIONESJAMZRESUMEN.Add(new IngresosAportacionesZalvotiaItemViewModel
                {


                    Codigo = aportacionesjamz.Codigo,

                    Año = aportacionesjamz.Año,
                    Descripción = aportacionesjamz.Descripción,
                    Dividendo = aportacionesjamz.Dividendo,
                    Empleado = aportacionesjamz.Empleado,
                    Escuela = aportacionesjamz.Escuela,
                    Farmacia = aportacionesjamz.Farmacia,
                    IngresoZALVOTIA = aportacionesjamz.IngresoZALVOTIA,
                    Mes = aportacionesjamz.Mes,
                    Nombres = aportacionesjamz.Nombres,
                    Prestamo = aportacionesjamz.Prestamo,
                    Quincena = aportacionesjamz.Quincena,
                    Total = aportacionesjamz.Total,
                    TreCato = aportacionesjamz.TreCato,
                    Varios = aportacionesjamz.Varios

                });


            }




        }


        /// <summary>
        /// Same field copy into the detail collection; both the unfiltered load and the filtered
        /// load use it.
        /// </summary>
        private void ReloadAportacionesZalvotia(List<AportacionesZalvotia> result)
        {

            this.APORTACIONESJAMZ.Clear();
            foreach (var aportacionesjamz in result)
            {

                this.APORTACIONESJAMZ.Add(new IngresosAportacionesZalvotiaItemViewModel
                {


                    Codigo = aportacionesjamz.Codigo,

                    Año = aportacionesjamz.Año,
                    Descripción = aportacionesjamz.Descripción,
                    Dividendo = aportacionesjamz.Dividendo,
                    Empleado = aportacionesjamz.Empleado,
                    Escuela = aportacionesjamz.Escuela,
                    Farmacia = aportacionesjamz.Farmacia,
                    IngresoZALVOTIA = aportacionesjamz.IngresoZALVOTIA,
                    Mes = aportacionesjamz.Mes,
                    Nombres = aportacionesjamz.Nombres,
                    Prestamo = aportacionesjamz.Prestamo,
                    Quincena = aportacionesjamz.Quincena,
                    Total = aportacionesjamz.Total,
                    TreCato = aportacionesjamz.TreCato,
                    Varios = aportacionesjamz.Varios

                });


            }


        }
        #endregion


        #region Commands
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Reruns the summary and detail load; the load also lowers IsRefreshing itself once its
        /// first response arrives.
        /// </summary>
        public void Refresh()
        {
            this.IsRefreshing = true;
            this.LoadAportacionesZalvotia();
            this.IsRefreshing = false;
        }
        public ICommand FiltroFechaCommand
        {
            get
            {
                return new RelayCommand(FiltroFecha);
            }
        }
        /// <summary>
        /// Applies the date in Filter by reloading only the detail rows.
        /// </summary>
        public void FiltroFecha()
        {
            this.LoadAportaciones();
        }
        #endregion
    }
}
