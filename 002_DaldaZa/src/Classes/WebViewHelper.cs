using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DaldaZa.Classes
{
    public class WebViewHelper
    {
        /// <summary>
        /// Sends a request by loading its address in the web view and waits for that load; a
        /// failed load is told on the page and gives false.
        /// </summary>
        public static async Task<bool> Enviar(Page page, WebView webView, string url)
        {
            var envio = new TaskCompletionSource<WebNavigationResult>();
            EventHandler<WebNavigatedEventArgs> alNavegar = (s, args) => envio.TrySetResult(args.Result);
            webView.Navigated += alNavegar;
            webView.Source = url;
            var resultado = await envio.Task;
            webView.Navigated -= alNavegar;
            if (resultado != WebNavigationResult.Success)
            {
                await page.DisplayAlert("Advertencia", "No se pudo enviar la solicitud, intenta de nuevo.", "Ok");
            }
            return resultado == WebNavigationResult.Success;
        }
    }
}
