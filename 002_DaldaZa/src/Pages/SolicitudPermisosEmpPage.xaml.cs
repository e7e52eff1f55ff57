/*
 * Shows one leave request on a Syncfusion calendar: the constructor styles the month view, jumps
 * to the request's start date and starts two unawaited loads from the same API endpoint. Option 1,
 * which is skipped when NewSolicitud is "Add", fills black_dates with the request's days. Option 2
 * fills festivos_dates. The two loads run at the same time and either can finish last, so each one
 * writes BlackoutDates using both lists. For state "I", the request's days are shown as a selected
 * range rather than as blocked days.
 */
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudPermisosEmpPage : ContentPage
    {
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        public SelectionRange SelectedRange { get; set; }
        /// <summary>
        /// Only ReloadVacacionesDetalle and ReloadDiasFestivos add to these lists, and they are
        /// never cleared, so each list holds a single load per page instance.
        /// </summary>
        List<DateTime> black_dates = new List<DateTime>();
        List<DateTime> festivos_dates = new List<DateTime>();

        public SolicitudPermisosEmpPage()
        {
            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();

            dataService = new DataService();

            var dateTime = Convert.ToDateTime(DateTime.Now.ToString("G"));

            var main = MainViewModel.GetInstance();

            // A SolicitudPermisoEmp with a start date must be set; if it or its date is null,
            // dfehcaini.Value below throws and the page is not built.
            var dfehcaini = main.SolicitudPermisoEmp?.fechaInicial;
            var estado = main.SolicitudPermisoEmp?.estado;
            var newSolicitud = main.HistPermVac.NewSolicitud;

            var optionCalen = new MonthViewSettings();

            if (estado == "I")
            {
                calendar.MoveToDate = dfehcaini.Value;
                optionCalen.DateSelectionColor = Color.FromHex("#45B39D");
                optionCalen.SelectedDayTextColor = Color.White;
                optionCalen.BlackoutColor = Color.FromHex("#931919");
                calendar.MonthViewSettings = optionCalen;
            }
            else
            {
                calendar.MoveToDate = dfehcaini.Value;
                optionCalen.DateSelectionColor = Color.FromHex("#45B39D");
                optionCalen.SelectedDayTextColor = Color.White;
                optionCalen.BlackoutColor = Color.FromHex("#931919");
                calendar.MonthViewSettings = optionCalen;
            }

            if (newSolicitud != "Add")
            {
                LoadSolicitudDetalle();
            }

            LoadDiasFestivos();
            // Cleared after the check, so a later page built without "Add" being set again loads
            // the existing request's days.
            main.HistPermVac.NewSolicitud = "";
        }

        /// <summary>
        /// Runs as async void: the constructor does not wait for it, and the caller never sees an
        /// exception thrown after the first await.
        /// </summary>
        async void LoadSolicitudDetalle()
        {
            var mainViewModel = MainViewModel.GetInstance();
            var idpermiso = mainViewModel.SolicitudPermisoEmp?.idPermiso;

            // Uses the first stored user and parameter row; if none is stored, building the URL or
            // making the request below throws.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var URL = $"/EmpleadosC/RRHH/API_DetalleDiasTomadosFestivos?i_Operacion={"LIS"}&i_opcion={"1"}&id_Permiso={idpermiso}&i_codigoEmpleado={user.CodigoEmpleado}";
            var response = await apiService.Get<DetalleVacaciones>(parameter.URLBase, "/api", URL, user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // Result is cast to a list of DetalleVacaciones, and each entry's fecha becomes one
            // date in black_dates.
            ReloadVacacionesDetalle((List<DetalleVacaciones>)response.Result);

            if (mainViewModel.SolicitudPermisoEmp?.estado == "I")
            {
                calendar.SelectedRange = black_dates;

                // The range runs from the first date to the last in the order received, so days 3,
                // 4 and 7 give 3 to 7, which includes 5 and 6. With no dates, both ends are
                // DateTime.MinValue.
                SelectedRange = new SelectionRange()
                {
                    StartDate = black_dates.FirstOrDefault(),
                    EndDate = black_dates.LastOrDefault()
                };

                calendar.SelectedRange = SelectedRange;
            }
            else
            {
                // LoadDiasFestivos also sets BlackoutDates, so holidays already received are kept.
                calendar.BlackoutDates = black_dates.Concat(festivos_dates).ToList();
            }
        }

        void ReloadVacacionesDetalle(List<DetalleVacaciones> result)
        {
            foreach (var datevac in result)
            {
                DateTime dateTime = Convert.ToDateTime(datevac.fecha);
                black_dates.Add(dateTime);
            }
        }

        async void LoadDiasFestivos()
        {
            var mainViewModel = MainViewModel.GetInstance();
            var idpermiso = mainViewModel.SolicitudPermisoEmp?.idPermiso;

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Same call as LoadSolicitudDetalle except for i_opcion 2, which supplies the dates
            // kept in festivos_dates.
            var URL = $"/EmpleadosC/RRHH/API_DetalleDiasTomadosFestivos?i_Operacion={"LIS"}&i_opcion={"2"}&id_Permiso={idpermiso}&i_codigoEmpleado={user.CodigoEmpleado}";
            var response = await apiService.Get<DetalleVacaciones>(parameter.URLBase, "/api", URL, user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            ReloadDiasFestivos((List<DetalleVacaciones>)response.Result);
            // Both loads run at once, so the taken days LoadSolicitudDetalle blocks outside state
            // "I" are kept beside the holidays.
            calendar.BlackoutDates = mainViewModel.SolicitudPermisoEmp?.estado == "I"
                ? festivos_dates
                : festivos_dates.Concat(black_dates).ToList();
        }

        /// <summary>
        /// Same conversion as ReloadVacacionesDetalle, but the dates are added to festivos_dates.
        /// </summary>
        void ReloadDiasFestivos(List<DetalleVacaciones> result)
        {
            foreach (var datevac in result)
            {
                DateTime dateTime = Convert.ToDateTime(datevac.fecha);
                festivos_dates.Add(dateTime);
            }
        }

    }
}
