/*
 * Wraps one account of the account-statement list and opens the detail screen that matches its
 * Codigo. SelectOpcion first creates the detail view model on the MainViewModel singleton and only
 * then navigates, so the target page finds its data there when it appears.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;

namespace DaldaZa.ViewModels
{
    public class EstadoCuentaItemViewModel : CuentasEstadoCuenta
    {
        Services.NavigationService navigationService;
        Services.DataService dataService;

        public EstadoCuentaItemViewModel()
        {
            this.navigationService = new Services.NavigationService();
            this.dataService = new Services.DataService();
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand bound to SelectOpcion.
        /// </summary>
        public ICommand SelectOpcionCommand
        {
            get
            {
                return new RelayCommand(SelectOpcion);
            }
        }

        private async void SelectOpcion()
        {
            
            // The checks are separate ifs, but a code equals at most one of these literals, so at
            // most one screen opens and an unrecognised Codigo does nothing. APRT gets a
            // parameterless view model, while the other codes pass NumCuenta, Codigo and Producto.
            if (Codigo == "APRT")
                {
                    MainViewModel.GetInstance().DetalleEstadoCuenta = new DetalleEstadoCuentaViewModel();
                    await this.navigationService.Navigate("DetalleEstadoCuenta");
                }
                if (Codigo == "PRT" || Codigo == "SERV")
                {
                    MainViewModel.GetInstance().DetalleEstadoCuentaPrestamo = new EstadoCuentaPrestamoViewModel(NumCuenta, Codigo, Producto);
                    await this.navigationService.Navigate("DetalleEstadoCuentaPrestamos");
                }
                if (Codigo == "AHN")
                {
                    MainViewModel.GetInstance().DetalleEstadoCuentaAHN = new DetalleEstadoCuentaAHNViewModel(NumCuenta, Codigo, Producto);
                    await this.navigationService.Navigate("EstadoCuentaAHN");
                }
                if (Codigo == "PLZF")
                {
                    MainViewModel.GetInstance().DetalleEstadoCuentaPLZF = new EstadoCuentaPlazofijoViewModel(NumCuenta, Codigo, Producto);
                    await this.navigationService.Navigate("EstadoCuentaPlazoFijo");
                }
            
            
            
        }
    }
}
