/*
 * Loads the detail lines for one req_correlativo and exposes them in DetalleReq. The constructor
 * stores the code and starts LoadDetalleReq without awaiting it. The load checks connectivity,
 * reads the session from the local SQLite store, calls the API, and copies each returned row into
 * a new item view model. The class raises no property change events, so only the
 * ObservableCollection's own notifications reach the view.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class DetalleReqInvViewModel
    {
        #region Atributos
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        #endregion

        /// <summary>
        /// Set once in the constructor and sent as i_CodRequi; nothing here changes it later.
        /// </summary>
        string req_correlativo;
        public ObservableCollection<DetalleReqInvItemViewModel> DetalleReq { get; set; }

        #region Contrsuctor
        public DetalleReqInvViewModel(string req_correlativo)
        {
            this.req_correlativo = req_correlativo;
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.dataService = new DataService();
            this.navigationService = new NavigationService();

            DetalleReq = new ObservableCollection<DetalleReqInvItemViewModel>();

            LoadDetalleReq();

        }
        #endregion

        #region load detalle
        private async void LoadDetalleReq()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            User userLocal = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string urlquery;
            // The stored code goes straight into the query along with a fixed Opcion=1.
            urlquery = $"/EmpleadosC/QuavaNor/GetSP_DetalleRequisionesInv?i_CodRequi={req_correlativo}&Opcion=1";
            var response = await apiService.Get<DetalleReqInv>(
                  parametro.URLBase,
                  "/api", urlquery, userLocal.TokenType, userLocal.AccessToken);

            // On failure the message is shown and DetalleReq stays as it was, which is empty on
            // the first load.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            };


            ReloadDetalleRequi((List<DetalleReqInv>)response.Result);

        }

        private void ReloadDetalleRequi(List<DetalleReqInv> result)
        {
            // Cleared before filling, so a repeated call replaces the lines rather than appending
            // to them.
            DetalleReq.Clear();

            foreach(var item in result)
            {
                // Copies fifteen members from each response row into a new item view model.
                DetalleReq.Add(new DetalleReqInvItemViewModel
                {
                    DLLentregado = item.DLLentregado,
                    seccion = item.seccion,
                    LPSentregado = item.LPSentregado,
                    DLLsolicitado = item.DLLsolicitado,
                    DLLvalor = item.DLLvalor,
                    Articulo = item.Articulo,
                    Auxiliar = item.Auxiliar,
                    LPSsolicitado = item.LPSsolicitado,
                    Cant = item.Cant,
                    LPSvalor = item.LPSvalor,
                    codigo = item.codigo,
                    Cta = item.Cta,
                    entergado = item.entergado,
                    req_correlativo = item.req_correlativo,
                    UM = item.UM,




                });
            
            }

        }
        #endregion

    }
}
