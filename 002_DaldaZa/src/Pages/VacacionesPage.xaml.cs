/*
 * Shows an employee's accrued vacation as of a chosen date: at startup, and each time a date is
 * picked, it queries a remote API and fills labels with entry date and enjoyed, accrued and
 * pending days. The user token and base URL come from the first stored user and parameter rows in
 * local SQLite. The date picker runs from today to the employee's entry anniversary in next year.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Syncfusion.Data.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Elements;
using Syncfusion.SfDataGrid.XForms.UITemplate;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VacacionesPage : Xamarin.Forms.TabbedPage
	{
		ApiService apiService;
		DataService dataService;
		DialogService dialogService;
		NavigationService navigationService;
		public VacacionesPage()
		{

			InitializeComponent();
			apiService = new ApiService();
			dialogService = new DialogService();
			navigationService = new NavigationService();
			dataService = new DataService();

			Fechacalculo.MinimumDate = DateTime.Today;
			dataGrid.AllowGroupExpandCollapse = true;
			dataGrid.AutoExpandGroups = false;
			var fecha = DateTime.Today;
			// Invariant culture keeps the "yyyy/MM/dd" query value the same whatever the device's
			// culture.
			var fechaNew = fecha.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
			Calcular(fechaNew);

		}

		private async void Calcular(string fechaNew)
		{
			try
			{
				// When offline, it returns before touching SQLite or the API, leaving the labels
				// unchanged.
				if (!CrossConnectivity.Current.IsConnected)
				{
					await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
					return;
				}
				var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
				var parametros = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

				var url = $"/EmpleadosC/RRHH/API_RRHH_rpe_vacaciones_acumuladas_web?codigoEmpleado={user.CodigoEmpleado}&fecha={fechaNew}";
				var response = await apiService.GetSinList<Vacaciones>(parametros.URLBase, "/api", url, user.TokenType, user.AccessToken);

				if (!response.IsSuccess)
				{
					await dialogService.ShowMessage("Error", response.Message);
					return;
				}
				var vacaciones = (Vacaciones)response.Result;
				
				// Moves the entry date to next year's anniversary: entry 2015-03-10 and today in
				// 2024 gives 2025 - 2015 = 10 years, so 2025-03-10.
				var min = vacaciones.Desde.Value.Date.AddYears(DateTime.Today.AddYears(1).Year - vacaciones.Desde.Value.Year);

				Fechacalculo.MaximumDate = min;



				FECHAINGRESO.Text =$"{vacaciones.Desde.Value:MM/dd/yyyy}";
				GOZADOS.Text = $"{vacaciones.Gozadas:F}";
				CAUSADOS.Text = $"{vacaciones.Causados:F}";
				PENDIENTES.Text = $"{vacaciones.Pendientes:F}";
			}
			catch (Exception)
			{
				throw;
			}
		}

		private void Fechacalculo_DateSelected(object sender, DateChangedEventArgs e)
		{
			// Each selection starts a new request, whose result overwrites the labels.
			Calcular(e.NewDate.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
		}
	}
}
