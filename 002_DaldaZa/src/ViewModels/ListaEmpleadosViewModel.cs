/*
 * Loads the employee list from the web API and keeps it in LISEMPLEADOS for binding, rebuilding
 * the collection on each load. The constructor starts a full load at once. RefreshCommand repeats
 * that load, and SearchEmpCommand sends the trimmed Filter text instead. LoadEmpleados reads the
 * stored user and parameters from SQLite for the URL and token, then hands a successful list to
 * ReloadUsuarios, which wraps each entry in a ListaEmpleadosItemViewModel. IsRefreshing raises
 * PropertyChanged so bound views can follow it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using Plugin.Connectivity;

namespace DaldaZa.ViewModels
{
    public class ListaEmpleadosViewModel  : INotifyPropertyChanged
    {

        #region Services
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #endregion
        #region Atributes

        /// <summary>
        /// Backing field for IsRefreshing; change it only through the property so PropertyChanged
        /// is raised.
        /// </summary>
        private bool isRefreshing;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ListaEmpleadosItemViewModel> LISEMPLEADOS { get; set; }

        public bool IsRefreshing
        {
            set
            {
                // The event is raised only when the value really changes, so setting the same
                // value twice notifies once.
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                    }
                }

            }
            get
            {
                return this.isRefreshing;
            }

        }
        #endregion
        #region Constructors
        public ListaEmpleadosViewModel()
        {

            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();

            this.LISEMPLEADOS = new ObservableCollection<ListaEmpleadosItemViewModel>();
            // Starts the first load without waiting; the list fills in once the response arrives.
            this.LoadEmpleados("1", "all");
        }
        #endregion

        /// <summary>
        /// Plain auto-property without change notification; SearchEmp reads it.
        /// </summary>
        public string Filter { get; set; }

        #region Metodos
        private async void LoadEmpleados(string filtro, string operacion)
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var Params = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // The filter text is escaped and operacion is sent as given, so "Ana María" with "Fil"
            // gives i_Filtro=Ana%20Mar%C3%ADa&i_opcion=Fil, while the full load sends
            // i_Filtro=1&i_opcion=all.
            var controller = $"/EmpleadosC/BoletadePagoIndividual/GetSP_ListaEmpleadosSelbeniaApp?i_Filtro={Uri.EscapeDataString(filtro ?? "")}" +
                $"&i_opcion={operacion}";





            var response = await this.apiService.Get<ListaEmpleados>(
                Params.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

       
            // Any unsuccessful response, whatever its cause, is reported as the employee not being
            // found, and the current list is kept.
            if (!response.IsSuccess)
            {
                await this.dialogService.ShowMessage(
                    "Notificación",
                    "El empleado no fue encontrado.");
                return;
            }

          
            this.ReloadUsuarios((List<ListaEmpleados>)response.Result);
        }

        private void ReloadUsuarios(List<ListaEmpleados> result)
        {

            // Clearing first makes each load replace the list instead of appending to it.
            this.LISEMPLEADOS.Clear();
            foreach (var listaempleados in result)
            {

                this.LISEMPLEADOS.Add(new ListaEmpleadosItemViewModel
                {


                    Apellido = listaempleados.Apellido,

                    Codigo = listaempleados.Codigo,
                    ImagenUrl = listaempleados.ImagenUrl,
                   
                    nombre = listaempleados.nombre,
                    puesto = listaempleados.puesto
                    
                });


            }




        }
        #endregion


        #region Commands
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Because LoadEmpleados is async void, this call does not wait for the request;
        /// IsRefreshing returns to false once the load reaches its first pending await, and Filter
        /// is emptied right after the reload starts.
        /// </summary>
        public void Refresh()
        {
            this.IsRefreshing = true;
            var Fil = this.Filter;
            this.LoadEmpleados("1", "all");
            Filter = "";
            this.IsRefreshing = false;
        }

        public ICommand SearchEmpCommand
        {
            get
            {
                return new RelayCommand(SearchEmp);
            }
        }

        public void SearchEmp()
        {
            this.IsRefreshing = true;
            // A null Filter counts as empty and outer spaces are dropped, so "  Ana " searches for
            // "Ana" with operation "Fil".
            var Fil = (this.Filter ?? string.Empty).Trim();
            this.LoadEmpleados(Fil.Trim(), "Fil");
            this.IsRefreshing = false;
        }

        #endregion
    }
}
