/*
 * Loads the account statement rows for the stored employee from the web API and exposes them as a
 * bindable collection. The constructor creates its services and the empty TCuentas collection,
 * then starts LoadTiposCuentas without awaiting it, so construction finishes before any data
 * arrives. The load checks connectivity, reads the first stored user and parameter rows and sends
 * an authenticated GET. On success it hands the list to ReloadTCuentas, which replaces the
 * collection contents. On failure it shows a dialog and TCuentas stays empty.
 */
using System;
using System.Collections.Generic;
using DaldaZa.Classes;
using System.Collections.ObjectModel;
using DaldaZa.Models;
using DaldaZa.Services;
using System.Runtime.CompilerServices;
using DaldaZa.Data;
using System.Linq;
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace DaldaZa.ViewModels
{
    using DaldaZa.Pages;
    using Rg.Plugins.Popup.Services;
    using DaldaZa.Services;
    using Xamarin.Forms;
    using System;
    using System.Collections.Generic;
    using Plugin.Connectivity;
    using System.Collections.ObjectModel;
    using System.Net.Http;
    using GalaSoft.MvvmLight.Command;
    using DaldaZa.Data;
    using DaldaZa.Models;
    using System.Linq;
    using Rg.Plugins.Popup.Services;
    using DaldaZa.Services;
    using System.ComponentModel;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Collections.ObjectModel;
    using DaldaZa.Classes;
    using DaldaZa.Models;
    using DaldaZa.Services;
    using Xamarin.Forms;
    using GalaSoft.MvvmLight.Command;
    using DaldaZa.Pages;

    public class EstadoCuentaViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;

        private DataService dataService;

        private DialogService dialogService;

        private NavigationService navigationService;

        /// <summary>
        /// Created once in the constructor and afterwards only cleared and refilled, so bound views
        /// keep observing the same instance; the setter raises no change notification.
        /// </summary>
        public ObservableCollection<EstadoCuentaItemViewModel> TCuentas
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private CuentasEstadoCuenta tcuentas;

        /// <summary>
        /// PropertyChanged is raised only when the new value compares unequal with !=, so assigning
        /// the same object again does not notify.
        /// </summary>
        public CuentasEstadoCuenta SelectedTCuentas
        {
            get
            {
                return tcuentas;
            }
            set
            {
                if (tcuentas != value)
                {
                    tcuentas = value;
                    OnPropertyChanged(nameof(SelectedTCuentas));
                    var id = tcuentas;
                }
            }
        }

        public EstadoCuentaViewModel()
        {
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
           

            this.apiService = new ApiService();
            this.dataService = new DataService();

            TCuentas = new ObservableCollection<EstadoCuentaItemViewModel>();

            // LoadTiposCuentas is async void, so the constructor continues at its first await and
            // cannot catch exceptions from it.
            LoadTiposCuentas();
        }

        private async void LoadTiposCuentas()
        {
            
            // Checked first, so nothing is read from local storage and no request is made when
            // offline; the dialog is the only outcome.
            var connection = CrossConnectivity.Current.IsConnected;
            if (!connection)
            {
                await dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            // Uses the first stored user row and the first parameter row; if either table is
            // empty, FirstOrDefault returns null and the property reads below throw.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
          
            // Example: employee code 1234 gives
            // /EmpleadosC/ZALVOTIA/Get_SP_EstadoCuenta?i_codigoAfiliado=1234, which the service
            // places after the base URL and the /api prefix.
            string parametro = string.Format("/EmpleadosC/ZALVOTIA/Get_SP_EstadoCuenta?i_codigoAfiliado={0}", user.CodigoEmpleado);
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var response = await apiService.Get<CuentasEstadoCuenta>(
                param.URLBase,
                "/api",
                parametro,
                user.TokenType,
                user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // Result is cast to the list of the type requested above; a different runtime type
            // would make the cast throw.
            ReloadTCuentas((List<CuentasEstadoCuenta>)response.Result);
        }

        /// <summary>
        /// Clears before adding so repeated loads replace rows instead of appending them; each
        /// model is copied field by field into a new item view model, whose other members keep
        /// their defaults.
        /// </summary>
        private void ReloadTCuentas(List<CuentasEstadoCuenta> responseResult)
        {
            TCuentas.Clear();
            foreach (var eCuentas in responseResult)
            {
                this.TCuentas.Add(new EstadoCuentaItemViewModel
                {
                    Codigo = eCuentas.Codigo,
                    Codigo_Empleado = eCuentas.Codigo_Empleado,
                    Saldo = eCuentas.Saldo,
                    FechaApertura = eCuentas.FechaApertura,
                    Fecha_UltAct = eCuentas.Fecha_UltAct,
                    NumCuenta = eCuentas.NumCuenta,
                    NumeroFila = eCuentas.NumeroFila,
                    Producto = eCuentas.Producto
                });
            }
        }
    }
}
