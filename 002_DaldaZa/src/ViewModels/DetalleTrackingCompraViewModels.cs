/*
 * Shows the tracking history for one purchase document. The constructor turns three inputs into
 * display labels, then starts LoadDetalleTracking without awaiting it. It passes the raw v and sC1
 * values to the load rather than the labelled ones. The load shows IsIndicator while the request
 * runs and clears it on either outcome. It sets IsvisibleTitulo only when the call succeeds, and
 * then refills DetalleTrackOrdenesCompra with copies of the returned rows.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class DetalleTrackingCompraViewModels :INotifyPropertyChanged
    {
        #region Atributos
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        #endregion

        /// <summary>
        /// These four are plain auto-properties set once in the constructor and never announced
        /// through PropertyChanged.
        /// </summary>
        public string sC1 { get; set; }
        public string v { get; set; }
        public string oC { get; set; }
        public string Descripcion { get; set; }



        /// <summary>
        /// True only while the request is in flight. It is not set when the device is offline,
        /// because that check returns first.
        /// </summary>
        private bool isIndicator;
        public bool IsIndicator
        {
            get
            {
                return isIndicator;
            }
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this,
                            new PropertyChangedEventArgs("IsIndicator"));
                    }
                }
            }
        }

        /// <summary>
        /// Turned on after a successful call and never turned off here, so a failed load leaves the
        /// title hidden.
        /// </summary>
        private bool isvisibleTitulo;
        public bool IsvisibleTitulo
        {
            get
            {
                return isvisibleTitulo;
            }
            set
            {
                if (isvisibleTitulo != value)
                {
                    isvisibleTitulo = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this,
                            new PropertyChangedEventArgs("IsvisibleTitulo"));
                    }
                }
            }
        }




        public ObservableCollection<DetalleTrackingCompraItemViewModels> DetalleTrackOrdenesCompra { get; set; }


        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion




        private string msjinfo;
        public string MsjInfo
        {
            get
            {
                return msjinfo;
            }
            set
            {
                if (msjinfo != value)
                {
                    msjinfo = value;
                    OnPropertyChanged("MsjInfo");
                }
            }
        }



        /// <summary>
        /// Copies the handler to a local before invoking it, the same pattern the two bool
        /// properties write out inline.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region constructor
        public DetalleTrackingCompraViewModels(string sC1, string v, string oC, string ord_descripcion)
        {

            // Labels are built for display only; for example, sC1 "88" becomes "SC: 88". The
            // unprefixed values go to the request below.
            this.sC1 = $"SC: {sC1}";
            this.v = v;
            this.oC = $"OC: {oC}";
            this.Descripcion = $"Desc: {ord_descripcion}";

            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();

            DetalleTrackOrdenesCompra = new ObservableCollection<DetalleTrackingCompraItemViewModels>();

            // v becomes the operacion parameter and sC1 the codigo parameter. The constructor
            // parameters are used here, not the prefixed properties of the same names.
            LoadDetalleTracking(v, sC1);
        }
        #endregion

        #region metodo cargar detalle 
        private async void LoadDetalleTracking(string operacion,string codigo)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            User userLocal = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            Parameter parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Set after the connectivity check and the local reads, so the indicator appears only
            // when a request is actually made.
            IsIndicator = true;
            string urlquery;
            urlquery = $"/EmpleadosC/QuavaNor/GetSP_Seguimiento_OC_Mobil_Sc?operacion={operacion}&codigo={codigo}";
            var response = await apiService.Get<DetTrackingCompra>(
                  parametro.URLBase,
                  "/api", urlquery, userLocal.TokenType, userLocal.AccessToken);

            if(!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                // Cleared on failure too, so the indicator does not stay on after the error
                // message.
                IsIndicator= false;
                return;
            }
            // Both flags change before the rows are loaded, so the title appears just as the list
            // is refilled.
            IsvisibleTitulo = true;
            IsIndicator = false;
            ReloadDetalle((List<DetTrackingCompra>)response.Result);


        }

        #endregion

        private void ReloadDetalle(List<DetTrackingCompra> responseResult)
        {
            // Cleared first, so a second call would replace rather than append entries.
            DetalleTrackOrdenesCompra.Clear();

            foreach (var item in responseResult)
            {
                // Only four members are copied from each row into the new item view model.
                DetalleTrackOrdenesCompra.Add(new DetalleTrackingCompraItemViewModels
                {
                    dias = item.dias,
                    het_descripcion = item.het_descripcion,
                    ord_comentarios = item.ord_comentarios,
                    ord_fHistorico = item.ord_fHistorico,
                });
            }
        }

    }
}
