/*
 * Lets the user pick a month and year, fetches the matching payroll list for the stored employee
 * from the API, and sends a print request by loading a URL in a hidden WebView. Both pickers
 * default to today, and a change in either one reloads the payroll picker once both have a value.
 * The send button checks the pickers and the chosen payroll, then adds the device name and local
 * IP to the request. On success a notice is shown and the popup closes, while the navigation
 * handlers reset the progress controls and re-enable the button.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Forms;
using DaldaZa.Data;
using System.Linq;

namespace DaldaZa.Pages
{
    using Classes;
    using Plugin.Connectivity;
    using Rg.Plugins.Popup.Extensions;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using Services;
    using System.Collections.ObjectModel;
    using Xamarin.Essentials;
    using DaldaZa.Models;
    using DaldaZa.Models.RRHH;
    using DaldaZa.ViewModels.RRHH;

    public partial class Quanerio_ImpresionBoletaPago : PopupPage
    {
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        /// <summary>
        /// Holds the first address DNS returns for this host, which is shown beside the device name
        /// and sent with the print request. It stays null when no address is found.
        /// </summary>
        public string MyIp;

        /// <summary>
        /// A single instance is reused as the payroll picker's source, and ReloadPlanillas refills
        /// it instead of replacing it.
        /// </summary>
        public ObservableCollection<PlanillaDetalleItemViewModel> PLanillasRRHH
        {
            get; set;
        }

        public Quanerio_ImpresionBoletaPago()
        {
            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();

            PLanillasRRHH = new ObservableCollection<PlanillaDetalleItemViewModel>();
            DateTime myDate = DateTime.Today;
            string Annio = myDate.Year.ToString();
            string Mes = myDate.Month.ToString();
            // Picker indexes are 0-based, so month 3 becomes index 2, and the handlers add 1 back.
            // The month is set before the year so the year's change handler already finds a month
            // selected.
            pkmes.SelectedIndex = int.Parse(Mes) - 1;
            pkanio.SelectedItem = Annio;
            // The first address may be IPv4 or IPv6. If none comes back, the label shows only the
            // device name and a trailing space.
            IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault();
            if (ip != null)
                MyIp = ip.ToString();
            string desk = DeviceInfo.Name;
            info.Text = string.Format("{0} {1}",desk,MyIp);
        }

        protected  void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            progress.IsVisible = false;
        }

        /// <summary>
        /// Runs once the WebView has finished loading the request, so the user can send again.
        /// </summary>
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
            indicator.IsRunning = false;
            indicator.IsVisible = false;
            btn_enviar.IsEnabled = true;
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        async void btnClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync(true);
        }

        async void LoadPlanillas(string i_mes, string i_anio)
        {
            // Without connectivity the load is skipped and the picker keeps its previous payrolls.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // The month and year arrive already 1-based and as text, for example mes=3.
            string url = ($"/EmpleadosC/RRHH/API_RRHH_tipos_planilla?codigoEmpleado={user.CodigoEmpleado}&mes={i_mes}&anio={i_anio}");
            Response response = await apiService.Get<Planillas>(parameter.URLBase, "/api", url, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "Los datos no fueron encontrados, cargue nuevamente la pagína");
                return;
            }
            // The picker is rebound to the same collection after it has been refilled.
            ReloadPlanillas((List<Planillas>)response.Result);
            pkplanilla.ItemsSource = this.PLanillasRRHH;
            pkplanilla.ItemDisplayBinding = new Binding("DESCRIPCION");
        }

        void ReloadPlanillas(List<Planillas> result)
        {
            // Clearing first means each month or year change replaces the list instead of
            // appending to it.
            this.PLanillasRRHH.Clear();

            foreach (Planillas p in result)
            {
                this.PLanillasRRHH.Add(new PlanillaDetalleItemViewModel
                {
                    DESCRIPCION = p.DESCRIPCION,
                    Planilla = p.Planilla,
                    PPL_CODPLA = p.PPL_CODPLA,
                    PPL_CODTPL = p.PPL_CODTPL,

                });
            }
        }

        async void btn_enviar_Clicked(object sender, EventArgs e)
        {
            if (pkanio.SelectedIndex == -1)
            {
                await DisplayAlert("Advertencia", "Selecciona la empresa que pediras tu 13/14", "Ok");
                return;
            }
            if (pkmes.SelectedIndex == -1)
            {
                await DisplayAlert("Advertencia", "Selecciona el tipo de solicitud", "Ok");
                return;
            }

            if (pkmes.SelectedIndex == -1)
            {
                await DisplayAlert("Advertencia", "Selecciona el tipo de solicitud", "Ok");
                return;
            }
            var planilla = (Models.RRHH.Planillas)pkplanilla.SelectedItem;
            if (planilla==null)
            {
                await DisplayAlert("Advertencia", "favor seleccione una planilla", "Ok");
                return;
            }
            string desk = DeviceInfo.Name;
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();


            // Assigning the source to the hidden WebView is what sends the print request. The
            // month goes 1-based and the payroll is identified by PPL_CODPLA. The alert and the
            // closing popup wait for the page to finish loading.
            if (!await WebViewHelper.Enviar(this, Webview, $"https://forms.example/ConstanciasRRHHEVO?CodEmp={user.CodigoEmpleado}&Codtipo=5&i_anio={pkanio.SelectedItem.ToString()}&i_mes={(pkmes.SelectedIndex+1).ToString()}&i_planilla={planilla.PPL_CODPLA}&i_dispositivo={desk}&i_IP={MyIp}"))
            {
                // When the helper reports failure, the alert and the popup close are skipped and
                // the page stays open.
                return;
            }

            await DisplayAlert("Notificación", "La boleta saldra impresa en un momento, por favor espere", "Ok");
            await Navigation.PopPopupAsync(true);

        }

        void pkplanilla_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads only once a year is also chosen, and index 11 is sent as month 12.
        /// </summary>
        void pkmes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkanio.SelectedIndex != -1)
                LoadPlanillas((pkmes.SelectedIndex + 1).ToString(), pkanio.SelectedItem.ToString());
        }

        /// <summary>
        /// Mirrors the month handler, so whichever picker changes last triggers the load.
        /// </summary>
        void pkanio_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkmes.SelectedIndex != -1)
                LoadPlanillas((pkmes.SelectedIndex + 1).ToString(), pkanio.SelectedItem.ToString());
        }
    }
}
