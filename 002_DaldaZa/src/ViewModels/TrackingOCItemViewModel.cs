/*
 * A tracking result row. When its command fires, it builds a DetalleTrackingCompraViewModels from
 * SC1, OC and ord_descripcion, stores it on the shared MainViewModel, and then navigates to the
 * detail page. TrackingOCViewModel creates these rows and copies eight fields into each one,
 * including the three passed here.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class TrackingOCItemViewModel : TrackingOC_SC
    {
        #region Atributos
        NavigationService navigationService;
        #endregion

        #region Constructores
        public TrackingOCItemViewModel()
        {
            navigationService = new NavigationService();
        }
        #endregion

        #region Propiedades
        public ICommand SelectCompraCommand
        {
            get
            {
                return new RelayCommand(SelectCompra);
            }
        }

        private async void SelectCompra()
        {
            //guardamos en el mainviewmodel el detalle de la orden de compra
            MainViewModel.GetInstance().DetalleTrackOCSC = new DetalleTrackingCompraViewModels(SC1, "Tra", OC, ord_descripcion);

            //Navego
            await navigationService.Navigate("DetalleTrackingCompra");
        }
        #endregion
    }
}
