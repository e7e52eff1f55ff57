/*
 * Code-behind for a page that lists treasury requests. A context-menu action shows one request's
 * fields in an action sheet, and both buttons store the row's view model in Aprob_Tesoreria.item2
 * on the shared MainViewModel instance.
 */
using System;
using DaldaZa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AprobSolicitudTesoreria : ContentPage
    {
        public AprobSolicitudTesoreria()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Clearing the selection stops rows staying highlighted, so tapping the same row again
        /// raises the event again.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
        async void OnMore(object sender, System.EventArgs e)
        {            
            var p = (AprobSolcitudTesoreriaItemViewModel)((MenuItem)sender).CommandParameter;

            // Fields appear in this fixed order, and the sheet's chosen button is not used.
            string[] item = { p.anio, p.mes, p.ST, p.fecha_st, p.t_Pago, p.valor_t, p.anombrede, $"Concepto: {p.Concepto}", p.Seccion, p.sol_banco, p.sol_cuenta };            
            await Application.Current.MainPage.DisplayActionSheet("Solicitud de Tesorería", "Cancel", null, item);
            
        }

        private void btnAutorizar_Clicked(object sender, EventArgs e)
        {
            // If the BindingContext is not this view model type, p is null and item2 is set to
            // null.
            var p = (sender as Button).BindingContext as AprobSolcitudTesoreriaItemViewModel;
            MainViewModel.GetInstance().Aprob_Tesoreria.item2 = p;
        }

        private void btnAnular_Clicked(object sender, EventArgs e)
        {
            var p = (sender as Button).BindingContext as AprobSolcitudTesoreriaItemViewModel;
            MainViewModel.GetInstance().Aprob_Tesoreria.item2 = p;
        }
    }
}
