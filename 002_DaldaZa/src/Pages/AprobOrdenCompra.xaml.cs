/*
 * Code-behind for a Xamarin.Forms page that lists purchase orders awaiting approval. A
 * context-menu action shows one order's fields in a read-only action sheet. Row selection is
 * cleared after each tap, and the approve button hands the tapped row's view model to the shared
 * MainViewModel.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AprobOrdenCompra : ContentPage
    {
        public AprobOrdenCompra()
        {
            InitializeComponent();
        }

        async void OnMore(object sender, EventArgs e)
        {

            // The menu item's CommandParameter must hold an AprobOrdenCompraItemViewModel, or this
            // cast throws.
            var item = (AprobOrdenCompraItemViewModel)((MenuItem)sender).CommandParameter;
            // The entries become the sheet's option lines; under en-US culture, {1:N} turns 1234.5
            // into "1,234.50".
            string[] oc = {
                item.anio,
                item.mes,
                "Solicitud: " + item.Solicitud,
                item.SoC,
                "Descripción: " + item.Descripcion,
                string.Format("Valor: {0} {1:N} ", item.Moneda, item.Valor),
                "Sección: " + item.Seccion,
                "Nombre: " + item.Nombre,
                "F Ingreso: " + item.FIngreso,
                "Tipo: " + item.Tipo,
                "Proveedor: " + item.pro_nombre
            };

            // The chosen entry is ignored, so the sheet only displays data.
            await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Orden de Compra", "Cancel", null, oc);
            
        }
        /// <summary>
        /// Clearing the selection keeps rows from staying highlighted and lets the same row be
        /// tapped again.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private void btnAprobar_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            // The button inherits its row's binding context; with any other type, contexto is null
            // and null gets stored.
            AprobOrdenCompraItemViewModel contexto = button.BindingContext as AprobOrdenCompraItemViewModel;

            MainViewModel.GetInstance().AprobacionOC.item2 = contexto;
        }
    }
}
