/*
 * Collects a reason for denying a treasury request and sends the denial to the server. The request
 * is read from the shared MainViewModel's Aprob_Tesoreria.item2, and the user and base URL come
 * from the first rows of the local SQLite store. On success the item is removed from the list
 * through RemoveCommand, the popup closes and a confirmation is shown. On failure the popup stays
 * open so the user can retry.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Services;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MotivoAnularTesoreriaPopPup : PopupPage
    {
        #region Services        
        ApiService apiService;
        DataService dataService;        
        DialogService dialogService;
        NavigationService navigationService;
        #endregion
        public MotivoAnularTesoreriaPopPup()
        {
            InitializeComponent();
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
            var mI = MainViewModel.GetInstance().Aprob_Tesoreria.item2;
        }

        async void btnguardar_Clicked(object sender, EventArgs e)
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var _ParametrosDetalleS = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.Aprob_Tesoreria.IsVisibleLoading = true;
            var itemp = mainViewModel.Aprob_Tesoreria.item2;
            AprobSolcitudTesoreriaItemViewModel item = itemp as AprobSolcitudTesoreriaItemViewModel;

            if (!string.IsNullOrEmpty(TxtMotivo.Text))
            {

                // Disabling the button while the post is pending stops a second tap from sending a
                // duplicate denial.
                btnguardar.IsEnabled = false;
                AD.IsRunning = true;

                // A denial is sent as operation "AUT" with the authorize flag set to "N". The
                // request type is the first character of F_Pago.
                AutTesoreira _Denegar = new AutTesoreira()
                {
                    i_mes = item.Mes,
                    i_year = item.Año,
                    i_solicitud = item.Solicitud,
                    i_autoriza = "N",
                    i_operacion = "AUT",
                    i_usuario = user.UserName,
                    i_tiposol = item.F_Pago.Substring(0, 1),
                    i_motivo = TxtMotivo.Text
                };

                var response = await apiService.PostSinList<AutTesoreira>(
                                    _ParametrosDetalleS.URLBase,
                                    "/api",
                                    "/EmpleadosC/QuavaNor/PostSp_Aut_Den_Tesoreria",
                                    user.TokenType,
                                    user.AccessToken,
                                    _Denegar);


                // On failure every busy indicator is reset and the button is re-enabled, so the
                // popup stays usable for another attempt.
                if (!response.IsSuccess)
                {
                    mainViewModel.Aprob_Tesoreria.IsVisibleLoading = false;
                    AD.IsRunning = false;
                    btnguardar.IsEnabled = true;
                    await dialogService.ShowMessage("Error", "La solicitud no se denego Correctamente, Favor intente de nuevo.");
                    return;
                }

                AD.IsRunning = false;
                btnguardar.IsEnabled = true;

                // The item is removed from the shared list before the popup is popped, so the list
                // is already updated when the confirmation appears.
                mainViewModel.Aprob_Tesoreria.RemoveCommand.Execute(item);
                mainViewModel.Aprob_Tesoreria.IsVisibleLoading = false;
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
                // The request number pads Solicitud to four digits, so "7" shows as "0007" after
                // the year and month.
                await App.Master.DisplayAlert("Notificación", $"Solicitud {item.Año+item.Mes}{item.Solicitud.PadLeft(4, '0') } denegada con éxito", "Ok");
            }
            else
            {
                // An empty reason sends nothing. The button was never disabled on this path, so
                // only the loading flag needs resetting.
                await App.Master.DisplayAlert("Error ", "Debes ingresar un motivo para denegar", "Ok");
                mainViewModel.Aprob_Tesoreria.IsVisibleLoading = false;
            }
        }

        /// <summary>
        /// Both overrides defer to the popup library's default handling.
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
