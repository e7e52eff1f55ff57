/*
 * Work-order approval page: it clears list selection after each tap, shows an action sheet of an
 * order's request, asset and account details, and stores the order behind a tapped authorize or
 * cancel button in the shared view model's AprobOT.item2.
 */
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using Syncfusion.XForms.ComboBox;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AprobacionOT : ContentPage
    {
        public AprobacionOT()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Resetting SelectedItem to null keeps no row highlighted and lets the same row be tapped
        /// again.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        async void OnMore(object sender, EventArgs e)
        {
            // CommandParameter must hold an AprobOrdenTrabajoItemViewModel, or the cast throws.
            var item = (AprobOrdenTrabajoItemViewModel)((MenuItem)sender).CommandParameter;
            // The chosen option is discarded, so every button just closes the sheet.
            await Application.Current.MainPage.DisplayActionSheet("Orden de Trabajo", "Cancel", null, "---DETALLE SOLICITUD---", item.anio, item.Solicitud, item.solicitante, item.SeccionOT, item.FechaSoli, item.servicio, "Cargo: "+item.DescTotrabajo, "-----BIEN-----", "Bien: " +item.bso_bien.ToString() +" " + item.bien, "---CUENTAS A CARGAR---", item.SeccionOT,"Matriz: "+item.Matriz);





        }



        private void btnAutorizar_Clicked(object sender, EventArgs e)
        {
            // A BindingContext of another type makes item null, which clears item2.
            var item = (sender as Button).BindingContext as AprobOrdenTrabajoItemViewModel;
            MainViewModel.GetInstance().AprobOT.item2 = item;
        }

        private void btnAnular_Clicked(object sender, EventArgs e)
        {
            var item = (sender as Button).BindingContext as AprobOrdenTrabajoItemViewModel;
            MainViewModel.GetInstance().AprobOT.item2 = item;
        }
    }

}
