/*
 * Displays a calendar for the leave request held on the shared MainViewModel, marking the days it
 * took and public holidays. The constructor moves the calendar to the request's start date, styles
 * it, then starts two unawaited async loads: one for the request's taken days, skipped for a new
 * request flagged "Add", and one for holidays. Both call one endpoint and differ only in i_opcion.
 * Each load fills its own date list, and whichever finishes last merges both lists into the
 * blackout dates. Requests in state "I" show their taken days as a selected range instead.
 */
using GalaSoft.MvvmLight.Messaging;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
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
    public partial class SolucitudesPage : ContentPage
    {
        ApiService apiService;
        DataService dataService;

        public SelectionRange SelectedRange { get; set; }
        /// <summary>
        /// Days taken by the request, filled by ReloadVacacionesDetalle; shown as a selection in
        /// state "I", otherwise as blackout dates.
        /// </summary>
        private List<DateTime> black_dates = new List<DateTime>();
        /// <summary>
        /// Holidays, filled by ReloadDiasFestivos; these are blacked out in every state.
        /// </summary>
        private List<DateTime> festivos_dates = new List<DateTime>();
        DialogService dialogService;
        NavigationService navigationService;
        public SolucitudesPage()
        {

            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            DateTime hoy = Convert.ToDateTime(DateTime.Now.ToString("G"));
            MainViewModel mainViewModel = MainViewModel.GetInstance();
            var val = mainViewModel.Solicitud?.fechaInicial;
            var val_estado = mainViewModel.Solicitud?.estado;
            // NewSolicitud is read here and reset at the end of the constructor, so the "Add" flag
            // affects only this one page construction.
            var val_add = mainViewModel.HistPermVac.NewSolicitud;
            MonthViewSettings monthViewSettings = new MonthViewSettings();
            if (val_estado == "I")
            {
                // Uses val.Value, so the shared Solicitud must have fechaInicial set before this
                // page is created.
                calendar.MoveToDate = val.Value;
                monthViewSettings.DateSelectionColor = Color.FromHex("#45B39D");
                monthViewSettings.SelectedDayTextColor = Color.White;
                monthViewSettings.BlackoutColor = Color.FromHex("#931919");
                monthViewSettings.TodayBorderColor = Color.FromHex("#008451");
                calendar.MonthViewSettings = monthViewSettings;
            }
            else { 
                calendar.MoveToDate = val.Value;
                monthViewSettings.DateSelectionColor = Color.FromHex("#45B39D");
                monthViewSettings.SelectedDayTextColor = Color.White;
                monthViewSettings.BlackoutColor = Color.FromHex("#931919");
                monthViewSettings.TodayBorderColor = Color.FromHex("#008451");
                calendar.MonthViewSettings = monthViewSettings;                                
                
            }

            // A new request has no stored days yet, so only holidays are fetched for it.
            if (val_add != "Add")
            {                
                LoadSolicitudDetalle();
            }
            mainViewModel.HistPermVac.NewSolicitud = "";

            // Runs without being awaited, like LoadSolicitudDetalle, so the two responses may
            // arrive in either order; both methods write the shared date lists and the calendar.
            LoadDiasFestivos();
        }

        /// <summary>
        /// On a failed response it shows the message and returns, leaving the calendar without
        /// taken days.
        /// </summary>
        private async void LoadSolicitudDetalle()
        {

            MainViewModel mainViewModel = MainViewModel.GetInstance();
            int? idpermiso = mainViewModel.Solicitud?.idPermiso;

            // The first stored user and parameter rows provide the employee code, token and base
            // URL for the request.
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter Param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // i_opcion 1 requests the days taken under permission idpermiso; LoadDiasFestivos
            // sends 2 on the same endpoint for holidays.
            var url = string.Format("/EmpleadosC/RRHH/API_DetalleDiasTomadosFestivos" +
                "?i_Operacion={0}&i_opcion={1}" +
                    "&id_Permiso={2}" +
                    "&i_codigoEmpleado={3}",
                    "LIS", "1",
                    idpermiso, user.CodigoEmpleado);

            var response = await apiService.Get<DetalleVacaciones>(
                                Param.URLBase,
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
            else
            {                
                // The result is cast to a list of DetalleVacaciones, the shape Get returned for
                // this type.
                this.ReloadVacacionesDetalle((List<DetalleVacaciones>)response.Result);                
                if (mainViewModel.Solicitud?.estado == "I")
                {
                    // The range runs from the first to the last date returned, so taken days on
                    // the 3rd, 4th and 7th select the 3rd through the 7th. An empty list makes
                    // both ends DateTime.MinValue.
                    calendar.SelectedRange = black_dates;
                    SelectedRange = new SelectionRange();                    
                    SelectedRange.StartDate = black_dates.FirstOrDefault();
                    SelectedRange.EndDate = black_dates.LastOrDefault();
                    calendar.SelectedRange = SelectedRange;
                }
                else { 
                    
                    // LoadDiasFestivos also sets BlackoutDates, so holidays already received are
                    // kept alongside the taken days.
                    calendar.BlackoutDates = black_dates.Concat(festivos_dates).ToList();
                }
            }            
        }

        private async void LoadDiasFestivos()
        {            

            MainViewModel mainViewModel = MainViewModel.GetInstance();
            int? idpermiso = mainViewModel.Solicitud?.idPermiso;

            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter Param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var url = string.Format("/EmpleadosC/RRHH/API_DetalleDiasTomadosFestivos" +
                "?i_Operacion={0}&i_opcion={1}" +
                    "&id_Permiso={2}" +
                    "&i_codigoEmpleado={3}",
                    "LIS", "2",
                    idpermiso, user.CodigoEmpleado);

            var response = await apiService.Get<DetalleVacaciones>(
                                Param.URLBase,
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
            else
            {
                this.ReloadDiasFestivos((List<DetalleVacaciones>)response.Result);
                // This merges the holidays with the taken days set by LoadSolicitudDetalle, which
                // are blocked only when the request is not in state "I".
                calendar.BlackoutDates = mainViewModel.Solicitud?.estado == "I"
                    ? festivos_dates
                    : festivos_dates.Concat(black_dates).ToList();
            }

        }

        /// <summary>
        /// Appends without clearing, so a repeated call adds to dates already held;
        /// Convert.ToDateTime parses fecha with the current culture.
        /// </summary>
        private void ReloadVacacionesDetalle(List<DetalleVacaciones> result)
        {            
            foreach(var itemn in result)
            {
                DateTime fecha = Convert.ToDateTime(itemn.fecha);
                black_dates.Add(fecha);
            }

        }

        /// <summary>
        /// Parses each fecha the same way as ReloadVacacionesDetalle but stores the results in
        /// festivos_dates.
        /// </summary>
        private void ReloadDiasFestivos(List<DetalleVacaciones> result)
        {
            foreach (var itemn in result)
            {
                DateTime fecha = Convert.ToDateTime(itemn.fecha);
                festivos_dates.Add(fecha);
            }
        }
    }    
}
