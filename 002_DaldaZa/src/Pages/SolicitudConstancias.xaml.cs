/*
 * Lets an employee request work certificates from an HR portal shown in a web view. The form stays
 * hidden behind a running indicator until the web view finishes navigating, and the pay-slip
 * controls are shown only for role "0" on phones. Each certificate button asks for confirmation,
 * then reads the first stored user's employee code and passes a portal address with that code and
 * a certificate type to WebViewHelper.Enviar. The success alert appears only when Enviar returns
 * true. Two other buttons open popups instead of using the web view.
 */
using Rg.Plugins.Popup.Extensions;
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
    public partial class SolicitudConstancias : ContentPage
    {
        public SolicitudConstancias()
        {
            InitializeComponent();
            Webview.Source="https://portal.example/ConstanciasRRHHEVO";            
            // The indicator spins and the form stays hidden until OnNavigated reverses both, so
            // the buttons cannot be used before the portal has loaded.
            indicator.IsRunning = true;
            LyutForm.IsVisible = false;
            // FirstOrDefault yields null when no user is stored, and the Cod_Rol read inside the
            // try then throws.
            var Codigo = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            try
            {
                // Only role "0" can see the pay-slip controls, and only on a phone; any other role
                // hides them.
                if (Codigo.Cod_Rol == "0")
                {
                    // Idioms other than tablet and phone match neither branch, so the two controls
                    // keep the visibility they already have.
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        boletaFrm.IsVisible = false;
                        btn_BoletadePago.IsVisible = false;
                    }
                    else if (Device.Idiom==TargetIdiom.Phone)
                    {
                        boletaFrm.IsVisible = true;
                        btn_BoletadePago.IsVisible = true;

                    }
                }
                else
                {
                    boletaFrm.IsVisible = false;
                    btn_BoletadePago.IsVisible = false;
                }
                
            }
            catch (Exception)
            {

                // The bare throw rethrows with the original stack, so any failure still stops the
                // page from being constructed.
                throw;
            }
           
            
        }
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            progress.IsVisible = false;
        }
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
            // Every completed navigation, including the one started by a certificate request,
            // makes the form visible and hides the indicator for good.
            LyutForm.IsVisible = true;
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

		private async void btn_embajada_Clicked(object sender, EventArgs e)
        {
            // The result is true only when "Yes" is chosen; "No" or dismissing skips the request.
            var resultado = await App.Master.DisplayAlert("Notificación", "¿Desea imprimir la constancia para la Embajada Americana?", "Yes", "No");

            if (resultado)
            {
                // The user is read again at click time, so the employee code is whatever is stored
                // when the button is pressed.
                var codigo = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                // Codtipo picks the certificate: 1 is the embassy letter, 2 is the letter without
                // deductions and 3 is the letter with deductions. Enviar sends the request and
                // the success alert waits for the page to load.
                if (!await WebViewHelper.Enviar(this, Webview, $"https://portal.example/ConstanciasRRHHEVO?CodEmp={codigo.CodigoEmpleado}&Codtipo={1}")) return;
                await DisplayAlert("Notificación", "La constancia para la Embajada Americana se Genero de forma correcta, la constancia saldrá impresa de forma automática en las oficinas de Recurso Humanos.", "Ok");

            }

        }
		private async void btn_SinDeduccion_Clicked(object sender, EventArgs e)
        {
            var resultado = await App.Master.DisplayAlert("Notificación", "¿Desea imprimir la constancia de trabajo sin deducciones?", "Yes", "No");

            if (resultado)
            {
                var codigo = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                // Same flow as the embassy request, with type 2.
                if (!await WebViewHelper.Enviar(this, Webview, $"https://portal.example/ConstanciasRRHHEVO?CodEmp={codigo.CodigoEmpleado}&Codtipo={2}")) return;
                await DisplayAlert("Notificación", "La Constancia de Trabajo sin deducciones se Genero de forma correcta, la constancia saldrá impresa de forma automática en las oficinas de Recurso Humanos.", "Ok");
            }
         
        }
		private async void btn_condeduccion_Clicked(object sender, EventArgs e)
        {
			var resultado = await App.Master.DisplayAlert("Notificación", " ¿Desea imprimir la Constancia de trabajo con deducciones?", "Yes", "No");

            if (resultado)
            {
                var codigo = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
                if (!await WebViewHelper.Enviar(this, Webview, $"https://portal.example/ConstanciasRRHHEVO?CodEmp={codigo.CodigoEmpleado}&Codtipo={3}")) return;
                await DisplayAlert("Notificación", "La Constancia de Trabajo con deducciones se Genero de forma correcta, la constancia saldrá impresa de forma automática en las oficinas de Recurso Humanos.", "Ok");
            }
                
		}
        private async void btn_ConstanciasTercerCuarto_Clicked(object sender, EventArgs e)
        {

            // Passing true animates the popup as it opens.
            await Navigation.PushPopupAsync(new ConstanciasRRHH1314(), true);

        }
        private async void btn_BoletadePago_Clicked(object sender, EventArgs e)
        {
            // Opens the pay-slip popup, reachable only where the constructor made this button
            // visible.
            await Navigation.PushPopupAsync(new Quanerio_ImpresionBoletaPago(), true);
        }

    }
}
