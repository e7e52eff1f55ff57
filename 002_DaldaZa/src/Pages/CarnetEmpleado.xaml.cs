/*
 * Shows a web page in a WebView, built from the first stored user's employee code and token, and
 * shows a progress bar while that page navigates.
 */
using System;
using Xamarin.Essentials;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.Data;
using DaldaZa.Models;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarnetEmpleado : ContentPage
    {
        public CarnetEmpleado()
        {
            InitializeComponent();
            // With no stored user, FirstOrDefault returns null, and reading its fields on the next
            // line throws a NullReferenceException.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Webview.Source = $"https://admisiones.portal.example/CarnetEmpleado?codigoempleado={user.CodigoEmpleado}&token={user.TokenId}";
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Animates the bar to 90% over 900 ms rather than to full; OnNavigated hides it once
            // loading ends.
            await progress.ProgressTo(0.9, 900, Easing.SpringIn);            
        }
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            this.progress.IsVisible = true;
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            this.progress.IsVisible = false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
