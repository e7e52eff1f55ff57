/*
 * Collects a reason for denying the request held in the shared MainViewModel's AprobacionOC.item2
 * and sends that denial to the server. On click, the reason must be non-empty. The selected item's
 * fields and the stored user and parameter rows are packed into an AprobSolicitudCompra and
 * posted. On success the item is removed from the list, the popup closes and a confirmation is
 * shown. On failure the screen is reset so the user can retry.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Pages;
using DaldaZa.Services;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MotivoAnularPopPup : PopupPage
    {
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        /// <summary>
        /// Set from i_modolst values "1" to "5". Any other value leaves whatever it held before,
        /// which is null on the first click.
        /// </summary>
        private string w_Origen;

        public MotivoAnularPopPup()
        {
            InitializeComponent();
            this.apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }

        private async void btnguardar_Clicked(object sender, EventArgs e)
        {
            AD.IsRunning = true;

            // The first stored user supplies the name and token for the request. The first stored
            // parameter row supplies the base URL.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var mainViewModel = MainViewModel.GetInstance();

            mainViewModel.AprobacionOC.IsVisibleLoading = true;

            var item = mainViewModel.AprobacionOC.item2;
            var itemj = item as AprobOrdenCompraItemViewModel;

            // A null or empty reason stops before anything is sent. The shared loading flag is
            // cleared so the list behind the popup is not left busy.
            if (string.IsNullOrEmpty(TxtMotivo.Text))
            {
                await App.Master.DisplayAlert("Error ", "Debes ingresar un motivo para denegar", "Ok");
                mainViewModel.AprobacionOC.IsVisibleLoading = false;
                AD.IsRunning = false;
                return;
            }
            else
            {
                // Disabling the button blocks a second submission while the post is pending. It is
                // re-enabled on both the failure and success paths.
                btnguardar.IsEnabled = false;
            }
            if (itemj.i_modolst == "1") { w_Origen = "SEC"; }
            if (itemj.i_modolst == "2") { w_Origen = "RHH"; }
            if (itemj.i_modolst == "3") { w_Origen = "CMP"; }
            if (itemj.i_modolst == "4") { w_Origen = "GNC"; }
            if (itemj.i_modolst == "5") { w_Origen = "ACF"; }
            // Seccion must have at least five hyphen-separated parts. For example, "a-b-c-d-e"
            // gives fondo "a", subfondo "b", area "c", centro "d" and seccion "e".
            var w_SegAGrabar = itemj.Seccion.Split('-');


            var aprob_solicitud_compra = new AprobSolicitudCompra
            {
                i_operacion = "CHG",
                i_year = itemj.Año,
                i_mes = itemj.Mes,
                i_fondo = w_SegAGrabar[0],
                i_subfondo = w_SegAGrabar[1],
                i_area = w_SegAGrabar[2],
                i_centro = w_SegAGrabar[3],
                i_seccion = w_SegAGrabar[4],
                i_solicitud = itemj.Solicitud,
                i_estado = "D",
                i_origen = w_Origen,
                i_fecha = "",
                s_empresa = "za",
                s_usuario = user.UserName,
                i_mdeniega = TxtMotivo.Text
            };

            var response = await this.apiService.PostSinList(param.URLBase, "/api", "/EmpleadosC/QuavaNor/Postsp_cmp_solcompra_app",
               user.TokenType, user.AccessToken, aprob_solicitud_compra);
            if (!response.IsSuccess)
            {
                mainViewModel.AprobacionOC.IsVisibleLoading = false;
                AD.IsRunning = false;
                btnguardar.IsEnabled = true;

                await this.dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                return;
            }

            AD.IsRunning = false;

            // The original item object is passed so the list can remove that exact entry.
            mainViewModel.AprobacionOC.RemoveCommand.Execute(item);

            mainViewModel.AprobacionOC.IsVisibleLoading = false;

            btnguardar.IsEnabled = true;

            // The popup is closed before the confirmation, so the alert appears on the master
            // page.
            await PopupNavigation.PopAsync(true);

            await App.Master.DisplayAlert("Notificación", $"Solicitud # {itemj.SC} Denegada con éxito", "Ok");


        }
       

        /// <summary>
        /// Both overrides only defer to the base class, so the back button and background taps keep
        /// their default popup behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }
    }
}
