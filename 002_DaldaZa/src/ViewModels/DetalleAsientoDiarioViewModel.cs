/*
 * Loads the detail lines for the single tem_codigo passed to the constructor into DetalleAsientoD.
 * The constructor stores the code, creates the services and the collection, then starts
 * LoadDetalleAD without awaiting it, so the list fills after construction. LoadDetalleAD checks
 * connectivity and reads the first stored user and parameter rows. It then requests a DetalleAD
 * list and hands it to ReloadDetalleRequi, which copies six fields of each row into item view
 * models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaZa.Classes;
using DaldaZa.Services;
using DaldaZa.Models;
using DaldaZa.Data;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using DaldaZa.Views;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Plugin.Connectivity;

namespace DaldaZa.ViewModels
{
    public class DetalleAsientoDiarioViewModel : INotifyPropertyChanged
    {
        #region ATTRIBUTES
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService;
        string tem_codigo;
        #endregion

        #region Propierties
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<DetalleAsientoDiarioItemViewModel> DetalleAsientoD
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        public DetalleAsientoDiarioViewModel(string tem_codigo)
        {
            // Stored before LoadDetalleAD starts, because the request URL is built from it.
            // Nothing in this class changes it afterwards.
            this.tem_codigo = tem_codigo;

            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            navigationService = new NavigationService();
            DetalleAsientoD = new ObservableCollection<DetalleAsientoDiarioItemViewModel>();

            LoadDetalleAD();
        }
        #endregion

        #region Methods
        private async void LoadDetalleAD()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            // With no stored user or parameter row, FirstOrDefault yields null and the
            // dereferences below throw.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var url = $"/EmpleadosC/QuavaNor/GetSP_Detalle_AsientoDiario?tem_codigo={tem_codigo}";

            var response = await apiService.Get<DetalleAD>(
                  parameter.URLBase,
                  "/api",
                  url, user.TokenType, user.AccessToken);

            // On failure a message is shown and DetalleAsientoD keeps whatever it held, which is
            // empty after construction.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            ReloadDetalleRequi((List<DetalleAD>)response.Result);
        }

        /// <summary>
        /// Clears first, so a repeated call replaces the rows rather than appending to them.
        /// </summary>
        private void ReloadDetalleRequi(List<DetalleAD> result)
        {
            DetalleAsientoD.Clear();
            foreach (var column in result)
            {
                DetalleAsientoD.Add(new DetalleAsientoDiarioItemViewModel
                {
                    dpr_debe =column.dpr_debe,
                    dpr_descripcion = column.dpr_descripcion,
                    dpr_haber = column.dpr_haber,
                    nom_codigo = column.nom_codigo,
                    nom_moneda = column.nom_moneda,
                    nom_nombre = column.nom_nombre
                });
            }
        }
        #endregion
    }
}
