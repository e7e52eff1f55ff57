/*
 * Denies a pending journal-entry approval using a reason typed into this popup. The entry comes
 * from MainViewModel's AprobAD.item2, so that must be set before the button is pressed. The
 * handler posts the reason with the first stored user and parameter records. On success it removes
 * the entry from the shared approval list and closes the popup. The loading flags and the save
 * button are toggled around the request.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Services;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MotivoAnularAD : PopupPage
    {

        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;

        public MotivoAnularAD()
        {
            InitializeComponent();

            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
        }
        private async void btnguardar_Clicked(object sender, EventArgs e)
        {
            // Only the first stored user and parameter rows are used; they supply the user name,
            // the token and the base URL for the request.
            var usuario = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // An empty reason stops here, before any loading state or button change is applied.
            if (String.IsNullOrEmpty(TxtMotivo.Text))
            {
                await App.Master.DisplayAlert("Error ", "Debes ingresar un motivo para denegar", "Ok");
                AD.IsRunning = false;
                return;
            }

            var viewmodel = MainViewModel.GetInstance();
            viewmodel.AprobAD.IsVisibleLoading = true;
            AD.IsRunning = true;
            btnguardar.IsEnabled = false;

            var item = viewmodel.AprobAD.item2;
            // Mes, Partida and Año of this item identify the entry being denied.
            var itemj = item as AprobacionADItemViewModel;


            // The reason travels in i_motivo; opcion and i_moneda are sent as fixed values.
            PostAsientoDiario postasiento = new PostAsientoDiario { s_usuario = usuario.UserName, i_mes = itemj.Mes, i_motivo = TxtMotivo.Text, i_partida = itemj.Partida, i_year = itemj.Año, opcion = "1", i_moneda ="" };

            var response = await apiService.PostSinList<PostAsientoDiario>(param.URLBase, "/api", "/EmpleadosC/QuavaNor/Postsp_PartidaAsientoDiario", usuario.TokenType, usuario.AccessToken, postasiento);
            // On failure the popup stays open and the button is re-enabled so the user can retry.
            if (!response.IsSuccess)
            {
                viewmodel.AprobAD.IsVisibleLoading = false;
                await dialogService.ShowMessage("Error", "La solicitud no se guardo Correctamente, Favor intente de nuevo.");
                AD.IsRunning = false;
                btnguardar.IsEnabled = true;
                return ;
            }
            AD.IsRunning = false;
            // The original item2 reference is passed so the same object is removed from the
            // approval list.
            viewmodel.AprobAD.RemoveCommand.Execute(item);
            viewmodel.AprobAD.IsVisibleLoading = false;
            btnguardar.IsEnabled = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            await App.Master.DisplayAlert("Notificación", string.Format("Solicitud # {0} Denegada con éxito", itemj.Partida), "Ok");
        }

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
