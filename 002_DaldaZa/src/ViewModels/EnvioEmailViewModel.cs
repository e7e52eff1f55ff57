/*
 * Loads the supervisors of the signed-in employee for a given permission request and exposes them
 * as selectable rows. The constructor stores the permission id and starts LoadColaborador without
 * awaiting it, so the collection stays empty until the GET completes. Each row built from the
 * response then receives that id, so its own check box can post the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class EnvioEmailViewModel : INotifyPropertyChanged
    {

        #region Attributtes
        public ObservableCollection<EnvioEmailItemViewModel> JefesEmpleados { get; set; }
        ApiService apiService;

        DataService dataService;

        DialogService dialogService;

        NavigationService navigationService;

        /// <summary>
        /// Permission request id received from the caller and copied into every row built by
        /// ReloadColaboradores.
        /// </summary>
        int idPermiso;
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors
        public EnvioEmailViewModel(int idPermiso)
        {
            this.idPermiso = idPermiso;
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.apiService = new ApiService();
            this.dataService = new DataService();
            this.JefesEmpleados = new ObservableCollection<EnvioEmailItemViewModel>();
            LoadColaborador();


        }

        #endregion


        #region Methods

        private async void LoadColaborador()
        {

            // When offline, the method shows a dialog and leaves JefesEmpleados empty.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string prepareMethod = string.Format("/SolicitudPermisos/GetGeneralDevuelveJefes2016?CodEmpleado={0}", user.CodigoEmpleado);

            // Get<T> returns a Response whose Result is cast below to List<JefesEmpleadoEmail>;
            // the query uses the employee code of the first stored user row.
            Response response = await this.apiService.Get<JefesEmpleadoEmail>(Params.URLBase, "/api", prepareMethod, user.TokenType,
                    user.AccessToken);

            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage("Error", response.Message);
                return;
            }

            this.ReloadColaboradores((List<JefesEmpleadoEmail>)response.Result);


        }
        private void ReloadColaboradores(List<JefesEmpleadoEmail> responseResult)
        {
            // Clearing first makes the collection mirror the latest response instead of appending
            // to rows from an earlier load.
            this.JefesEmpleados.Clear();
            foreach (var item in responseResult)
            {
                // Each row copies code, email, name and position from the response entry and gets
                // this view model's permission id, which its JefeEmailAsignado setter sends.
                this.JefesEmpleados.Add(new EnvioEmailItemViewModel
                {
                    Codemp = item.Codemp,
                    CorreoEAP = item.CorreoEAP,
                    Nombres = item.Nombres,
                    Puesto = item.Puesto,
                    idPermiso = this.idPermiso,
                });
            }
        }


        #endregion
    }
}
