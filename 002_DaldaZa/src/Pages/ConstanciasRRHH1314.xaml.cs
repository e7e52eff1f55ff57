/*
 * Shows a web form for requesting a 13/14 authorization inside a popup and submits it by
 * navigating the web view. The page load starts in the constructor, and the OnNavigated handler
 * stops the loading indicator and enables the send button. On send, both pickers must have a
 * selection. A query is then built from the first locally stored user and the picker positions and
 * passed to WebViewHelper.Enviar. Only when that call returns true does the page confirm and close
 * itself.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConstanciasRRHH1314  : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ConstanciasRRHH1314()
        {
            InitializeComponent();
            Webview.Source = "https://admisiones.university.example/ConstanciasRRHHEVO";
            // The indicator keeps spinning until OnNavigated stops and hides it.
            indicator.IsRunning = true;
            
        }

        //Eventos de cuando se muestra carga y cuando se termino si muestra pagina web
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
          
            // Only hides the progress element and does not restart the indicator.
            progress.IsVisible = false;

        }
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
            indicator.IsRunning = false;
            indicator.IsVisible = false;
            btn_enviar.IsEnabled = true;

        }

        private async void Button_Clicked(object sender, EventArgs e)
        {

            // SelectedIndex is -1 while nothing is chosen.
            if (pkEmpresa.SelectedIndex == -1)
            {
                await DisplayAlert("Advertencia", "Selecciona la empresa que pediras tu 13/14", "Ok");
                return;
            }

            if (pktipo.SelectedIndex == -1)
            {
                await DisplayAlert("Advertencia", "Selecciona el tipo de solicitud", "Ok");
                return;
            }

            // Picker indices are sent 1-based, so choosing the second company (index 1) sends
            // EmprPesta=2, and Codtipo is always 4.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //Codigos envia la web view

            if (!await WebViewHelper.Enviar(this, Webview, string.Format("https://admisiones.university.example/ConstanciasRRHHEVO?CodEmp={0}&Codtipo={1}&EmprPesta={2}&tipoaut={3}", user.CodigoEmpleado, 4, pkEmpresa.SelectedIndex+1, pktipo.SelectedIndex+1)))
            {
                // On failure the popup stays open and no confirmation is shown.
                return;
            }

            // The confirmation is shown only after the submit navigation completes successfully.
            await DisplayAlert("Notificación", "La autorización de 13/14  se genero de forma correcta, la autorización saldrá impresa de forma automática en las oficinas de Recurso Humanos.", "Ok");

            await Navigation.PopPopupAsync(); //Se cierra un popup


        }

        /// <summary>
        /// Defers to the popup's default back-button handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        private async void btnClose_Clicked(object sender, EventArgs e)
        {
            // Closes the top popup with animation, without submitting anything.
            await PopupNavigation.PopAsync(true);

        }
    }
}
