/*
 * Drives the approval screen that lists subordinates' vacation and leave requests. On construction
 * it loads the signed-in user's subordinates into Colaboradores. Picking one through
 * SelectedOpcColaborador, changing the OPCION state filter, or pulling to refresh reloads
 * SolicitudesSubAlternos from the server for that employee and state letter. Each row is an
 * AprovacionPermisosItemViewModel whose commands reach back into this instance through
 * MainViewModel to use RemoveCommand, RefreshIsmsj and IsVisibleLoading. IsIndicator covers list
 * loading, and IsvisibleMsjinfo shows when a load or a removal leaves the list empty.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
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

namespace DaldaZa.ViewModels
{
    public class AprovacionPermisosViewModel : INotifyPropertyChanged
    {

        #region Attributes
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private ColaboradoresTodos selectedColaborador;
        /// <summary>
        /// This public field backs IsvisibleMsjinfo. Writing it directly raises no PropertyChanged,
        /// so the view only follows changes made through the property.
        /// </summary>
        public bool isVisible;
        private string msjinfo;
        private bool isIndicator;
        private bool isRefreshing;
        /// <summary>
        /// This public field backs IsVisibleLoading. Writing it directly skips the change
        /// notification.
        /// </summary>
        public bool _isVisibleLoading;


        #endregion

        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<AprovacionPermisosItemViewModel> SolicitudesSubAlternos { get; set; }

        public ObservableCollection<ColaboradoresItemViewModel> Colaboradores { get; set; }

        /// <summary>
        /// Starts at 1, but the constructor overwrites it with its argument before any notification
        /// is raised.
        /// </summary>
        private int opcion = 1;
        /// <summary>
        /// The setter maps 0 to "A", 1 to "I", 2 to "D" and 3 to "N"; any other value leaves the
        /// state empty. A change reloads only when a subordinate is selected: with employee 15
        /// selected, setting 2 queries state "D" for "15". The reload is started, not awaited,
        /// before PropertyChanged fires.
        /// </summary>
        public int OPCION
        {
            get { return this.opcion; }
            set
            {
                if (this.opcion != value)
                {
                    this.opcion = value;
                    string estado = "";
                    if (this.opcion == 0) { estado = "A"; }
                    if (this.opcion == 1) { estado = "I"; }
                    if (this.opcion == 2) { estado = "D"; }
                    if (this.opcion == 3) { estado = "N"; }
                    if (selectedColaborador != null)
                    {
                        LoadSolicitudColaboradores(selectedColaborador.codigoEmpleado.ToString(), estado);

                    }
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("OPCION"));
                }
            }
        }

        /// <summary>
        /// ReferenceEquals means a different object with the same employee code still counts as a
        /// change and triggers a reload. Setting null clears the selection without loading, so the
        /// current rows stay.
        /// </summary>
        public ColaboradoresTodos SelectedOpcColaborador
        {
            get
            {
                return selectedColaborador;
            }
            set
            {

                if (!ReferenceEquals(selectedColaborador, value))
                {
                    selectedColaborador = value;
                    OnPropertyChanged(nameof(SelectedOpcColaborador));
                    string estado = "";
                    if (this.OPCION == 0) { estado = "A"; }
                    if (this.OPCION == 1) { estado = "I"; }
                    if (this.OPCION == 2) { estado = "D"; }
                    if (this.OPCION == 3) { estado = "N"; }
                    if (selectedColaborador != null)
                    {
                        LoadSolicitudColaboradores(selectedColaborador.codigoEmpleado.ToString(), estado);
                    }
                }
            }
        }
        public bool IsvisibleMsjinfo
        {
            get { return this.isVisible; }
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsvisibleMsjinfo"));
                }
            }
        }
        public string MsjInfo
        {
            get { return this.msjinfo; }
            set
            {
                if (this.msjinfo != value)
                {
                    this.msjinfo = value;
                    OnPropertyChanged(nameof(MsjInfo));
                }
            }
        }
        /// <summary>
        /// Shared raise helper. CallerMemberName fills in the property name when a setter calls it
        /// without an argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public bool IsIndicator
        {
            get { return this.isIndicator; }
            set
            {
                if (this.isIndicator != value)
                {
                    this.isIndicator = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsIndicator"));
                }
            }
        }

        /// <summary>
        /// The item commands pass this to RemoveCommand. Its initial value is a fresh instance that
        /// is in no list, so removing it leaves SolicitudesSubAlternos unchanged.
        /// </summary>
        public object itemPermVac = new AprovacionPermisosItemViewModel();

        #endregion

        #region Constructors
        /// <summary>
        /// With option 7 the field already holds 7 when the OPCION setter runs, so assigning 1
        /// counts as a change. Because no subordinate is selected yet, the setter skips its own
        /// load, and the explicit call then lists state "I" for employee code "0". LoadColaborador
        /// starts for every option and is not awaited.
        /// </summary>
        public AprovacionPermisosViewModel(int opcion)
        {
            this.opcion = opcion;
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            Colaboradores = new ObservableCollection<ColaboradoresItemViewModel>();
            SolicitudesSubAlternos = new ObservableCollection<AprovacionPermisosItemViewModel>();
            LoadColaborador();
            if (opcion == 7)
            {
                this.OPCION = 1;
                LoadSolicitudColaboradores("0", "I");
            }
        }



        #endregion

        #region Methods

        /// <summary>
        /// Fetches the signed-in user's subordinates and replaces Colaboradores with them. Without
        /// a connection it shows a message and leaves the collection empty. Since the constructor
        /// starts it, it finishes after construction returns.
        /// </summary>
        private async void LoadColaborador()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // With a user code of 15, the path becomes
            // "/EmpleadosC/RRHH/API_RRHH_GeneraUsuariosSubalternos?codigoEmpleado=15".
            var response = "/EmpleadosC/RRHH/API_RRHH_GeneraUsuariosSubalternos?codigoEmpleado=" + user.CodigoEmpleado + "";
            var response1 = await apiService.Get<ColaboradoresTodos>(parameter.URLBase, "/api",
                                                  response, user.TokenType, user.AccessToken);

            if (!response1.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response1.Message);
                return;
            }

            ReloadColaboradores((List<ColaboradoresTodos>)response1.Result);
        }
        /// <summary>
        /// Rows are cleared and the empty message hidden before the request, so old rows never show
        /// under a new filter. The busy indicator stays on until the result is applied or an error
        /// is shown.
        /// </summary>
        private async void LoadSolicitudColaboradores(string codEmpleado, string estado)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            SolicitudesSubAlternos.Clear();
            this.IsvisibleMsjinfo = false;
            this.IsIndicator = true;

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parameter = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Operation and activity are fixed at "Lis" and 2, and the signed-in user's code is
            // always sent as i_CodEmpl_Opcion. For example, "0", "I" and user 15 give
            // "...i_CodEmpleado=0&i_estado=I&i_CodEmpl_Opcion=15".
            var response = "/EmpleadosC/RRHH/API_RRR_SP_SolicitudesRH_SubAlternosPermisos?i_operacion=Lis&i_actividad=2&i_CodEmpleado=" + codEmpleado + "&i_estado=" + estado + "&i_CodEmpl_Opcion=" + user.CodigoEmpleado + "";
            var response1 = await apiService.Get<SolicitudesSubAlternos>(parameter.URLBase, "/api",
                                                  response, user.TokenType, user.AccessToken);

            // On failure only the indicator is reset. The list stays empty and the empty message
            // stays hidden.
            if (!response1.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response1.Message);
                this.IsIndicator = false;
                return;
            }
            ReloadSolicitudesSubAlterno((List<SolicitudesSubAlternos>)response1.Result);


            if (SolicitudesSubAlternos.Count == 0)
            {
                this.IsvisibleMsjinfo = true;
            }
            else
            {
                this.IsvisibleMsjinfo = false;
            }
            this.IsIndicator = false;

        }
        private void ReloadColaboradores(List<ColaboradoresTodos> responseResult)
        {
            Colaboradores.Clear();
            foreach (ColaboradoresTodos response in responseResult)
            {
                Colaboradores.Add(new ColaboradoresItemViewModel()
                {
                    codigoEmpleado = response.codigoEmpleado,
                    Nombre = response.Nombre,
                });
            }
        }
        /// <summary>
        /// Copies each server row into a new item view model, so every row gets its own approve,
        /// annul and deny commands. The caller casts Result to this list type.
        /// </summary>
        private void ReloadSolicitudesSubAlterno(List<SolicitudesSubAlternos> responseResult)
        {
            SolicitudesSubAlternos.Clear();
            foreach (SolicitudesSubAlternos response in responseResult)
            {
                SolicitudesSubAlternos.Add(new AprovacionPermisosItemViewModel()
                {
                    idPermiso = response.idPermiso,
                    codigoEmpleado = response.codigoEmpleado,
                    Nombre = response.Nombre,
                    fechaInicial = response.fechaInicial,
                    fecha = response.fecha,
                    HoraSalida=response.HoraSalida,
                    fechaFinal = response.fechaFinal,
                    HoraRegreso =response.HoraRegreso,
                    numeroDias = response.numeroDias,
                    numeroHoras = response.numeroHoras,
                    TipoSolicitud = response.TipoSolicitud,
                    Estado = response.Estado,
                    TipoPermiso=response.TipoPermiso,
                    Parentesco=response.Parentesco,
                    Ubicacion=response.Ubicacion
                });
            }
        }

        /// <summary>
        /// Builds a new Command on every read. Removal goes through the collection's Remove, which
        /// returns false and changes nothing when the item is not in the list.
        /// </summary>
        public Command<AprovacionPermisosItemViewModel> RemoveCommand
        {
            get
            {
                
                return new Command<AprovacionPermisosItemViewModel>(product =>
                {
                    SolicitudesSubAlternos.Remove(product);
                });
            }
        }

        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                if (this.isRefreshing != value)
                {
                    this.isRefreshing = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsRefreshing"));
                }
            }
        }

        public ICommand RefreshCommand => new RelayCommand(Refresh);

        /// <summary>
        /// Uses the same state mapping as OPCION. LoadSolicitudColaboradores is async void, so
        /// IsRefreshing goes back to false as soon as the request starts; IsIndicator tracks the
        /// load itself.
        /// </summary>
        void Refresh()
        {

            string estado = "";
            if (this.OPCION == 0) { estado = "A"; }
            if (this.OPCION == 1) { estado = "I"; }
            if (this.OPCION == 2) { estado = "D"; }
            if (this.OPCION == 3) { estado = "N"; }
            IsRefreshing = true;
            if (selectedColaborador != null)
            {
                LoadSolicitudColaboradores(selectedColaborador.codigoEmpleado.ToString(), estado);
            }
            IsRefreshing = false;
        }

        public ICommand RefreshIsmsj => new RelayCommand(Refreshmsj);

        /// <summary>
        /// The item view models call this after removing a row, so the empty message reflects
        /// removals without a reload.
        /// </summary>
        void Refreshmsj()
        {
            if (SolicitudesSubAlternos.Count == 0)
            {
                this.IsvisibleMsjinfo = true;
            }
            else
            {
                this.IsvisibleMsjinfo = false;
            }
        }

        /// <summary>
        /// The item commands set this while their posts run. It is kept separate from IsIndicator,
        /// which covers list loading.
        /// </summary>
        public bool IsVisibleLoading
        {
            get { return this._isVisibleLoading; }
            set
            {
                if (this._isVisibleLoading != value)
                {
                    this._isVisibleLoading = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsVisibleLoading"));
                }
            }
        }

        #endregion

    }
}
