/*
 * Shows the employee's contribution summary and the contribution rows for a chosen year. The
 * constructor starts LoadResumen, sets AnioAportacion to the current year, and then starts
 * LoadAportaciones with that year; neither load is awaited, so both run side by side. Each load
 * checks connectivity, reads the session and base URL from the local SQLite store, calls the API,
 * and on failure only shows a message. The year can then be changed and reloaded through
 * VerDetalleAportacionesCommand. SelectedPerson controls which single row is expanded, and Refresh
 * repeats both loads.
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
using System.Windows.Input;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;

namespace DaldaZa.ViewModels
{
    public class DetalleEstadoCuentaViewModel : INotifyPropertyChanged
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

        /// <summary>
        /// Created once in the constructor and only cleared and refilled afterwards, so bindings
        /// keep the same instance.
        /// </summary>
        public ObservableCollection<DetalleEstadoCuentaItemViewModel> ECAportaciones { get; set; }

        /// <summary>
        /// Plain auto-property with no change notification. It holds the year as text, is set to
        /// the current year in the constructor, and is checked before the command and Refresh load
        /// anything.
        /// </summary>
        public string AnioAportacion { get; set; }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Constructor
        public DetalleEstadoCuentaViewModel()
        {
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            apiService = new ApiService();
            dataService = new DataService();

            ECAportaciones = new ObservableCollection<DetalleEstadoCuentaItemViewModel>();

            //infromacion empleado
            LoadResumen();

            //Traer el año actual
            DateTime actual = DateTime.Today;
            // Set before LoadAportaciones runs, so the first load uses the current year as text.
            AnioAportacion = actual.Year.ToString();
           
            //ultimas aportaciones mostradas año actual
            LoadAportaciones(AnioAportacion);
        }
        #endregion
        private string aportacionEmp;
        public string AportacionEmp
        {
            get
            {
                return aportacionEmp;
            }
            set
            {
                // Notifies only on a real change, so reloading identical summary values raises no
                // events.
                if (aportacionEmp != value)
                {
                    aportacionEmp = value;
                    OnPropertyChanged("AportacionEmp");
                }
            }
        }
        private string aportacionEAP;
        public string AportacionEAP
        {
            get
            {
                return aportacionEAP;
            }
            set
            {
                if (aportacionEAP != value)
                {
                    aportacionEAP = value;
                    OnPropertyChanged("AportacionEAP");
                }
            }
        }
        private string aportacionEXT;
        public string AportacionEXT
        {
            get
            {
                return aportacionEXT;
            }
            set
            {
                if (aportacionEXT != value)
                {
                    aportacionEXT = value;
                    OnPropertyChanged("AportacionEXT");
                }
            }
        }
        private string aportacionEXE;
        public string AportacionEXE
        {
            get
            {
                return aportacionEXE;
            }
            set
            {
                if (aportacionEXE != value)
                {
                    aportacionEXE = value;
                    OnPropertyChanged("AportacionEXE");
                }
            }
        }
        private string aportacionTOTAL;
        public string AportacionTOTAL
        {
            get
            {
                return aportacionTOTAL;
            }
            set
            {
                if (aportacionTOTAL != value)
                {
                    aportacionTOTAL = value;
                    OnPropertyChanged("AportacionTOTAL");
                }
            }
        }
        private string nombres;
        public string NOMBRES
        {
            get
            {
                return nombres;
            }
            set
            {
                if (nombres != value)
                {
                    nombres = value;
                    OnPropertyChanged("NOMBRES");
                }
            }
        }
        private string retiros;

        public string Retiros
        {
            get
            {
                return retiros;
            }
            set
            {
                if (retiros != value)
                {
                    retiros = value;
                    OnPropertyChanged("Retiros");
                }
            }
        }
        
        #region Cargar Resumen

        private async void LoadResumen()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // The session comes from the first stored user row and the server root from the first
            // stored parameter row; only the employee code is sent.
            User userLocal = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            string urlQuery;
            urlQuery = $"/EmpleadosC/ZALVOTIA/Get_DetalleAportacionesZALVOTIA?i_codigoAfiliado={userLocal.CodigoEmpleado}";
            Parameter parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // GetSinList is paired with the cast to a single ResumenAportaciones below, because
            // this call yields one summary object.
            var response = await apiService.GetSinList<ResumenAportaciones>(
                   parametro.URLBase,
                   "/api", urlQuery, userLocal.TokenType, userLocal.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            };

            // Each summary member is turned into text with ToString before it is stored, because
            // the bound properties are strings.
            ResumenAportaciones Resumen = (ResumenAportaciones)response.Result;
            AportacionEmp = Resumen.Deduccion.ToString();
            AportacionEAP = Resumen.EAP.ToString();
            AportacionEXE = Resumen.Excedentes.ToString();
            AportacionEXT = Resumen.Estraordinaria.ToString();
            AportacionTOTAL = Resumen.saldo.ToString();
            NOMBRES = Resumen.Nombres.ToString();
            Retiros = Resumen.codigo.ToString(); 
        }


        #endregion
        #region Cargar Aportaciones
        private async void LoadAportaciones(string anio)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            User userLocal = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            string urlQuery;
            // The year text goes into the query unchanged, next to the employee code; i_operacion
            // and mes are fixed in the string.
            urlQuery = $"/EmpleadosC/ZALVOTIA/Get_SP_EstadoCuentaAportacionesa?i_codigoAfiliado={userLocal.CodigoEmpleado}&i_operacion=1&anio={anio}&mes=4";
            Parameter parametro = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var response = await apiService.Get<EstadocCuentaAportaciones>(
                   parametro.URLBase,
                   "/api", urlQuery, userLocal.TokenType, userLocal.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            };

            // The list result replaces the collection's contents, and the empty check that follows
            // runs on the refilled collection.
            ReloadTCuentasAportaciones((List<EstadocCuentaAportaciones>)response.Result);

            if (ECAportaciones.Count == 0)
            {

                // Shown after a successful call that returned no rows, which also leaves the list
                // empty.
                await dialogService.ShowMessage("Notificación", "No se encontro ninguna transacción para este año");
            }
        }

        private void ReloadTCuentasAportaciones(List<EstadocCuentaAportaciones> responseResult)
        {
            // Clearing first means a new year or a Refresh replaces the rows rather than appending
            // to them.
            ECAportaciones.Clear();

            foreach (var item in responseResult)
            {

                // Copies seven fields from each response row into a new item view model, the type
                // that carries the detail command.
                ECAportaciones.Add(new DetalleEstadoCuentaItemViewModel
                {
                    AportacionEAP = item.AportacionEAP,
                    Cantidad = item.Cantidad,
                    Saldo = item.Saldo,
                    Fecha = item.Fecha,
                    Numero = item.Numero,
                    Observaciones = item.Observaciones,
                    Tipo_Transaccion = item.Tipo_Transaccion,
                });

            }
        }
        #endregion


        /// <summary>
        /// The last selection, kept so its row can be collapsed when another row is chosen.
        /// </summary>
        public EstadocCuentaAportaciones PreviousSelectedPerson { get; set; }

        private EstadocCuentaAportaciones _selectedPerson { get; set; }
        public EstadocCuentaAportaciones SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                // Setting the same item again does nothing, so the expanded row stays open on a
                // repeat tap.
                if (_selectedPerson != value)
                {
                    _selectedPerson = value;
                    ExpandOrCollapseSeledItem();
                }
            }
        }

        /// <summary>
        /// Works the same way as the AHN screen: one expanded row, matched by Numero, and nothing
        /// changes for a selection with no matching row.
        /// </summary>
        private void ExpandOrCollapseSeledItem()
        {
            if (PreviousSelectedPerson != null)
            {

                var previousCorrespondingViewModel = ECAportaciones.Where(t => t.Numero == PreviousSelectedPerson.Numero).FirstOrDefault();
                // Guarded because the earlier selection may no longer have a row, for example
                // after a reload for another year.
                if (previousCorrespondingViewModel != null) previousCorrespondingViewModel.IsVisible = false;

            }

            // A cleared selection skips the search entirely; otherwise the first row with the same
            // Numero is expanded.
            var correspondingViewModel = SelectedPerson == null ? null : ECAportaciones.Where(t => t.Numero == SelectedPerson.Numero).FirstOrDefault();
            if (correspondingViewModel != null) correspondingViewModel.IsVisible = true;



            // Recorded after both toggles, so the next change collapses exactly the row opened
            // here.
            PreviousSelectedPerson = SelectedPerson;
        }



        #region Comandos

        public ICommand VerDetalleAportacionesCommand
        {
            get
            {
                return new RelayCommand(VerDetalleAportaciones);
            }
        }
        private async void VerDetalleAportaciones()
        {
            // Empty text, or text containing a dot, is refused with a warning and no request is
            // made. Any other text, digits or not, is sent to LoadAportaciones as typed.
            if (string.IsNullOrEmpty(AnioAportacion) || AnioAportacion.Contains(".") )
            {
                await dialogService.ShowMessage("Advertencia", "Debe ingresar un año para poder ver las aportaciones.");
                return;
            }
            
            // Only the contributions are reloaded here; the summary keeps its values.
            LoadAportaciones(AnioAportacion);
        }
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }
        public void Refresh()
        {
            // An empty year makes Refresh do nothing, so IsRefreshing is never set. Unlike the
            // command, Refresh does not reject a year that contains a dot.
            if(string.IsNullOrEmpty(AnioAportacion) ) { return; }
      
            IsRefreshing = true;
            // Reloads both the summary and the rows for the year currently held in AnioAportacion.
            LoadResumen();
            LoadAportaciones(AnioAportacion);
            IsRefreshing = false;
        }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                if (isRefreshing != value)
                {
                    // Raises the event directly rather than through OnPropertyChanged, still only
                    // on change.
                    isRefreshing = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this,
                            new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
        }
        #endregion

    }
}
