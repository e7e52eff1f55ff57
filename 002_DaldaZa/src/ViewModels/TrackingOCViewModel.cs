/*
 * Drives the purchase tracking search, which has two modes chosen by Opcion. When Opcion is false,
 * the user supplies a year, a month index and a request code; when it is true, a free-text Filter
 * is used instead. FiltroFechaCommand validates the inputs for the active mode and calls
 * LoadTracking, which builds the query, calls the API and passes the rows to ReloadColaboradores
 * to fill TrackOrdenesCompra. IsIndicator covers the request while it is running, IsvisibleMsjinfo
 * marks a search that returned no rows, and IsvisibleDescrip and IsvisibleSolicitud flip together
 * with Opcion, one true and the other false.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class TrackingOCViewModel : INotifyPropertyChanged
    {
        #region Atributos
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NavigationService navigationService; 
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Propiedades Públicas
        public ObservableCollection<TrackingOCItemViewModel> TrackOrdenesCompra { get; set; }

        private bool isvisibleDescrip;
        /// <summary>
        /// Like the other flags here, it notifies only when the value changes and only if a handler
        /// is attached.
        /// </summary>
        public bool IsvisibleDescrip
        {
            set
            {
                if (isvisibleDescrip != value)
                {
                    isvisibleDescrip = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsvisibleDescrip"));
                    }
                }
            }
            get
            {
                return isvisibleDescrip;
            }
        }

        private bool isvisibleSolicitud;
        public bool IsvisibleSolicitud
        {
            set
            {
                if (isvisibleSolicitud != value)
                {
                    isvisibleSolicitud = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsvisibleSolicitud"));
                    }
                }
            }
            get
            {
                return isvisibleSolicitud;
            }
        }

        private bool opcion;
        /// <summary>
        /// Switching mode clears TrackOrdenesCompra, so rows from one mode do not stay listed under
        /// the other. For example, changing Opcion from false to true sets IsvisibleDescrip true
        /// and IsvisibleSolicitud false and empties the list. The toggling sits inside the
        /// PropertyChanged null check, so it happens only once a handler is attached.
        /// </summary>
        public bool Opcion
        {
            set
            {
                if (opcion != value)
                {
                    opcion = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Opcion"));
                        if (opcion == false)
                        {
                            //pongo en false la visibilidad de Descripcion
                            IsvisibleDescrip = false;
                            //pongo en true la visibilidad de Solicitud
                            IsvisibleSolicitud = true;
                            //elimino los datos de la lista
                            TrackOrdenesCompra.Clear();
                        }
                        if (opcion == true)
                        {
                            IsvisibleDescrip = true;
                            IsvisibleSolicitud = false;
                            TrackOrdenesCompra.Clear();
                        }
                    }
                }
            }
            get
            {
                return opcion;
            }
        }

        private bool isIndicator;
        public bool IsIndicator
        {
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsIndicator"));
                    }
                }
            }
            get
            {
                return isIndicator;
            }
        }

        private bool isvisibleMsjinfo;
        public bool IsvisibleMsjinfo
        {
            set
            {
                if (isvisibleMsjinfo != value)
                {
                    isvisibleMsjinfo = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsvisibleMsjinfo"));
                    }
                }
            }
            get
            {
                return isvisibleMsjinfo;
            }
        }
        /// <summary>
        /// Year as text. If it is null or empty, validation fails when Opcion is false.
        /// </summary>
        public string anio { get; set; }
        /// <summary>
        /// Zero-based month index, where -1 marks no selection. FiltroFecha sends mes + 1, so 0
        /// becomes month 1.
        /// </summary>
        public int mes { get; set; }
        /// <summary>
        /// Request code. It must be non-empty and contain no '.', and it is trimmed before it is
        /// sent.
        /// </summary>
        public string OrdenCSC { get; set; }

        /// <summary>
        /// Free text used only when Opcion is true. LoadTracking sends null as an empty filter and
        /// percent-escapes the text, so "a b&amp;c" becomes a%20b%26c.
        /// </summary>
        public string Filter { get; set; }
        #endregion

        #region Constructores
        public TrackingOCViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            //inicialización de listado
            TrackOrdenesCompra = new ObservableCollection<TrackingOCItemViewModel>();

            //Inicializamos mes comun
            mes = -1;


            //Agregamos el filtro por defecto
            Opcion = false;
            // Opcion already defaults to false, so the assignment above is not a change and its
            // setter does not adjust visibility. These two lines set the starting mode's flags
            // directly.
            IsvisibleDescrip = false;
            IsvisibleSolicitud = true;
        }
        #endregion

        #region Metodos
        //precarga de datos
        private async void LoadTracking(string anio, string month, string soliC, string filtro)
        {
         
            //cargo al usuario desde la sqlite
            User user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

            //cargo la url desde la sqlite
            Parameter param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //limpio el resultado
            TrackOrdenesCompra.Clear();
            //Pongo en false el mensaje de informacion
            IsvisibleMsjinfo = false;
            //ox: habilitando indicador
            IsIndicator = true;

            //traigo el trackin deseado
            string controlador = $"/EmpleadosC/QuavaNor/GetSP_Tracking_SC_OC?username={user.UserName}&anio={anio}&mes={month}&solicitud={soliC}&filtro={Uri.EscapeDataString(filtro ?? "")}";

            //traemos el resultado de la api
            Response response = await apiService.Get<TrackingOC_SC>(param.URLBase, "/api", controlador, user.TokenType, user.AccessToken);

            //Si no fue traida correctamente la información
            if (!response.IsSuccess)
            {
                // On failure the list stays empty, since it was cleared before the request.
                // IsvisibleMsjinfo also stays false, so the no-results message does not appear for
                // an error.
                await dialogService.ShowMessage("Error", response.Message);
                //OX: deshabilitar indicador
                IsIndicator = false;
                return;
            }

            //OX: deshabilitar indicador
            IsIndicator = false;
            //reloadColaboradores
            ReloadColaboradores((List<TrackingOC_SC>)response.Result);

            //en caso que el tracking el realizado en 0
            if(TrackOrdenesCompra.Count == 0)
            {
                //Ponemos en true el botón de informacion
                IsvisibleMsjinfo = true;
            }
            else
            {
                // Any returned rows hide the no-results message. For example, 3 rows leave it
                // false, while 0 rows set it true above.
                IsvisibleMsjinfo = false;
            }
        }

        /// <summary>
        /// Clears the list again even though LoadTracking already did, so a call on its own also
        /// replaces the content. It copies eight fields from each row into a new item that carries
        /// its own navigation command.
        /// </summary>
        private void ReloadColaboradores(List<TrackingOC_SC> responseResult)
        {
            TrackOrdenesCompra.Clear();
            
            foreach (TrackingOC_SC d in responseResult)
            {
                TrackOrdenesCompra.Add(new TrackingOCItemViewModel
                {
                    OC = d.OC,
                    SC = d.SC,
                    SC1 = d.SC1,
                    ord_descripcion = d.ord_descripcion,
                    Proveedor = d.Proveedor,
                    Unidad = d.Unidad,
                    VPedido = d.VPedido,
                    Vrecibido = d.Vrecibido
                });
            }
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Each get returns a new RelayCommand that calls FiltroFecha with no argument.
        /// </summary>
        public ICommand FiltroFechaCommand {
            get
            {
                return new RelayCommand(FiltroFecha);
            }
        }

        /// <summary>
        /// Runs as async void from the command. When Opcion is false, validation checks the year,
        /// then the month, then the code, then the dot, and stops at the first failure with a
        /// dialog. For example, a set year, mes 4 and OrdenCSC " 15 " reach LoadTracking with month
        /// "5" and code "15".
        /// </summary>
        public async void FiltroFecha()
        {
            // Clears before validating, so a rejected search still empties the previous results.
            TrackOrdenesCompra.Clear();    
            //Si esta en off la opcion
            if (Opcion == false)
            {
                if (string.IsNullOrEmpty(anio))
                {
                    await dialogService.ShowMessage("Notificación", "Debe seleccionar un Año");
                    //OX: deshabilitar indicador
                    IsIndicator = false;
                    //detenemos la función
                    return;
                }
               
                if (mes < 0)
                {
                    await dialogService.ShowMessage("Notificación", "Debe seleccionar un mes");
                    //OX: deshabilitar indicador
                    IsIndicator = false;
                    return;
                }
                if (string.IsNullOrEmpty(OrdenCSC))
                {
                    await dialogService.ShowMessage("Notificación", "Debe ingresar el Codigo de Solicitud");
                    //OX: deshabilitar indicador
                    IsIndicator = false;
                    return;
                }
                // Only '.' is checked here; otherwise the trimmed code is sent as typed.
                if (OrdenCSC.Contains("."))
                {
                    await dialogService.ShowMessage("Notificación", "Solo se permite el ingreso de números");
                    return;
                }
                // Turns the zero-based index into a month number: mes 0 sends "1" and mes 11 sends
                // "12".
                int xm = mes + 1;
                //Llamamos a la función cargar Información, con los parametros necesarios
                LoadTracking(anio, xm.ToString(), OrdenCSC.Trim(), "");
            }
            //si la opcion esta en ON
            if (Opcion == true)
            {
                // Sends an empty year, month and code, so only the filter narrows the search.
                LoadTracking("","","", Filter);
            }
        }
        #endregion
    }
}
