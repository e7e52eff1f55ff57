/*
 * Code-behind for a list of items built from AprobacionADItemViewModel rows. Row buttons record
 * the tapped row on the shared MainViewModel's AprobAD.item2. Context menu items either show the
 * row's fields in an action sheet or open a detail popup.
 */
using Syncfusion.Buttons.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels;
namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AprobacionAsientoDiarioPage : ContentPage
    {
        public AprobacionAsientoDiarioPage()
        {
            InitializeComponent();
        }
        void btnAutorizar_Clicked(object sender, EventArgs e)
        {
            // The row item comes from the button's BindingContext, which is the list row's data.
            var item = (sender as Button).BindingContext as AprobacionADItemViewModel;
            MainViewModel.GetInstance().AprobAD.item2 = item;
        }
        void btnAnular_Clicked(object sender, EventArgs e)
        {
            var item = (sender as Button).BindingContext as AprobacionADItemViewModel;
            // Same assignment as btnAutorizar_Clicked; the handler itself does nothing else.
            MainViewModel.GetInstance().AprobAD.item2 = item;
        }
        private async void Onmore(object sender, EventArgs e)
        {
            var item = (AprobacionADItemViewModel)((MenuItem)sender).CommandParameter;
            // Each field becomes an option, with Cancel and no destructive button; the chosen
            // option is not used.
            await App.Current.MainPage.DisplayActionSheet("Asiento Diario", "Cancel", null, new string[] {
                item.anioAD, item.mesAD, item.partidaAD,item.fechaAD, item.debeAD, item.haberAD,
                "Descripción: "+item.Descripcion, "Estado: "+item.Estado,
                "Sección: "+item.Seccion+" "+item.sec_nombre});
        }
        /// <summary>
        /// Clearing the selection keeps rows from staying highlighted after a tap.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
        private async void OnPartidas(object sender, EventArgs e)
        {
            var item = (AprobacionADItemViewModel)((MenuItem)sender).CommandParameter;
            // DetAD is replaced for the row's tem_codigo before the popup is pushed, so it is
            // already set when the popup opens.
            MainViewModel.GetInstance().DetAD = new DetalleAsientoDiarioViewModel(item.tem_codigo);
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(new DetalleAsientoDiarioPopPup(),true);
        }
    }
}
