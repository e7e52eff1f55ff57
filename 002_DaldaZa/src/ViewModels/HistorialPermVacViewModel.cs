/*
 * Shows the employee's vacation and permission request history and starts new or edited requests.
 * HistorialPermVacViewModel loads both lists from one API action, filtered by request type 0 and
 * then 1, into two observable collections and sets flags for empty lists. Each row view model
 * inherits the request model, so its commands can pass the row's own fields to a new
 * SolicitudViewModel or SolicitudPermisoEmpViewModel stored on MainViewModel before navigating to
 * the matching page, or open an email popup for the row. Row commands flip the loading flags found
 * at MainViewModel.HistPermVac.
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
using System.Windows.Input;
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
    using System.Windows.Input;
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

    /// <summary>
    /// Vacation history row. It inherits the request fields from Solicitud_Permiso_Tipo, so the
    /// list binds to them directly and the commands can forward them.
    /// </summary>
    public class HistorialPermVacItemViewModel : Solicitud_Permiso_Tipo
    {
        private NavigationService navigationService;
        public HistorialPermVacItemViewModel()
        {
            this.navigationService = new NavigationService();
        }
        public ICommand HistorialVacacionescommand
        {
            get
            {
                return new RelayCommand(HistorialVacaciones);
            }
        }

        /// <summary>
        /// Opens the vacation form in edit mode for this row. The loading flag is raised before the
        /// form view model is built and lowered only after Navigate completes. The mode "mod", the
        /// row id and the row fields are passed in the order the constructor takes them, replacing
        /// any previous SolicitudViewModel on MainViewModel.
        /// </summary>
        private async void HistorialVacaciones()
        {
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.HistPermVac.IsVisibleLoading = true;

            mainViewModel.Solicitud = new SolicitudViewModel(
                    "mod",
                    idPermiso,
                    fechaInicial,
                    fechaFinal,
                    tipoPermiso,
                    estado,
                     tipoFrecuencia,
                     horaAlmuerzo,
                     tiempoAlmuerzo,
                     observaciones,
                     horaInicial,
                     horaFinal
                    );

            await navigationService.Navigate("SolucitudesPage");
            mainViewModel.HistPermVac.IsVisibleLoading = false;
        }

        public ICommand EmailCommand
        {
            get
            {
                return new RelayCommand(email);
            }
        }

        /// <summary>
        /// Assigns a new EnvioEmailViewModel for this request id on MainViewModel before pushing
        /// the popup. PushAsync is not awaited, so the method returns before the popup finishes
        /// opening.
        /// </summary>
        private void email()
        {
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.EnvioEmail = new EnvioEmailViewModel(
                    idPermiso
                    );
            PopupNavigation.PushAsync(new EnvioEmailPopup());
        }

    }

    /// <summary>
    /// Permission history row. It works like the vacation row but targets
    /// SolicitudPermisoEmpViewModel, SolicitudPermisosEmpPage and IsVisiblePermLoading.
    /// </summary>
    public class HistorialPermVaciones2ItemViewModel : Solicitud_Permiso_Tipo
    {
        private NavigationService navigationService;
        public HistorialPermVaciones2ItemViewModel()
        {
            this.navigationService = new NavigationService();
        }
        public ICommand HistorialPermisoscommand
        {
            get
            {
                return new RelayCommand(HistorialPermisos);
            }
        }

        /// <summary>
        /// Same sequence as HistorialVacaciones, using the permission view model, the permission
        /// page and the permission loading flag.
        /// </summary>
        private async void HistorialPermisos()
        {
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.HistPermVac.IsVisiblePermLoading = true;

            mainViewModel.SolicitudPermisoEmp = new SolicitudPermisoEmpViewModel(
                    "mod",
                    idPermiso,
                    fechaInicial,
                    fechaFinal,
                    tipoPermiso,
                    estado,
                    tipoFrecuencia,
                    horaAlmuerzo,
                    tiempoAlmuerzo,
                    observaciones,
                    horaInicial,
                    horaFinal
                    );

            await navigationService.Navigate("SolicitudPermisosEmpPage");
            mainViewModel.HistPermVac.IsVisiblePermLoading = false;
        }

        public ICommand EmailCommand2
        {
            get
            {
                return new RelayCommand(email);
            }
        }

        /// <summary>
        /// Identical to the vacation row's email action; both need only idPermiso.
        /// </summary>
        private void email()
        {
            var mainViewModel = MainViewModel.GetInstance();
            mainViewModel.EnvioEmail = new EnvioEmailViewModel(
                    idPermiso
                    );
            PopupNavigation.PushAsync(new EnvioEmailPopup());
        }

    }

    public class HistorialPermVacViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;

        private bool isRefreshing;

        private DataService dataService;

        private DialogService dialogService;

        private NavigationService navigationService;

        /// <summary>
        /// Vacation rows, filled from the i_TipoPermiso=0 request. The collection is created once
        /// in the constructor and afterwards only cleared and refilled.
        /// </summary>
        public ObservableCollection<HistorialPermVacItemViewModel> Historial_Solicitud
        {
            get;
            set;
        }
        /// <summary>
        /// Permission rows, filled from the i_TipoPermiso=1 request.
        /// </summary>
        public ObservableCollection<HistorialPermVaciones2ItemViewModel> Historial_SolicitudPermiso
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public bool IsRefreshing
        {
            get
            {
                return this.isRefreshing;
            }
            set
            {
                if (this.isRefreshing != value)
                {
                    this.isRefreshing = value;
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.IsRefreshing)));
                    }
                }
            }
        }

        /// <summary>
        /// Public backing field; writing it directly raises no notification. The flag is set by the
        /// initial load, by NewVacaciones and by the vacation row command through MainViewModel.
        /// </summary>
        public bool _isVisibleLoading;

        public bool IsVisibleLoading
        {
            set
            {
                if (_isVisibleLoading != value)
                {
                    _isVisibleLoading = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.IsVisibleLoading)));
                    }
                }
            }
            get => _isVisibleLoading;

        }

        /// <summary>
        /// Permission counterpart of the loading flag, set by NewPermiso and by the permission row
        /// command.
        /// </summary>
        public bool _isVisiblePermLoading;

        public bool IsVisiblePermLoading
        {
            set
            {
                if (_isVisiblePermLoading != value)
                {
                    _isVisiblePermLoading = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.IsVisiblePermLoading)));
                    }
                }
            }
            get => _isVisiblePermLoading;

        }

        /// <summary>
        /// This class only ever sets the flag to true, after a full successful load that leaves the
        /// vacation list empty.
        /// </summary>
        public bool _isVisibleVac;

        public bool IsVisibleVac
        {
            set
            {
                if (_isVisibleVac != value)
                {
                    _isVisibleVac = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.IsVisibleVac)));
                    }
                }
            }
            get => _isVisibleVac;

        }

        /// <summary>
        /// Permission counterpart, set to true when the permission list is empty after a full
        /// successful load.
        /// </summary>
        public bool _isVisiblePerm;

        public bool IsVisiblePermiso
        {
            set
            {
                if (_isVisiblePerm != value)
                {
                    _isVisiblePerm = value;

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(this.IsVisiblePermiso)));
                    }
                }
            }
            get => _isVisiblePerm;

        }

        private bool isIndicator;
        public bool IsIndicator
        {
            get => isIndicator;
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }

        public string NewSolicitud = "";

        /// <summary>
        /// The collections are created before LoadHistorialSolicitudes starts because the load
        /// clears and fills them. The load is async void, so construction finishes before any data
        /// arrives.
        /// </summary>
        public HistorialPermVacViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();

            Historial_Solicitud = new ObservableCollection<HistorialPermVacItemViewModel>();
            Historial_SolicitudPermiso = new ObservableCollection<HistorialPermVaciones2ItemViewModel>();

            LoadHistorialSolicitudes();
        }
        
        private async void LoadHistorialSolicitudes()
        {
            // When offline, the method returns before raising IsVisibleLoading and leaves both
            // lists and the empty flags untouched.
            var connection = CrossConnectivity.Current.IsConnected;
            if (!connection)
            {
                await dialogService.ShowMessage(
                    "Error",
                    "Revisa tú conexión a Internet.");
                return;
            }
            IsVisibleLoading = true;


            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();

           
            // Example: employee code 57 gives ?i_TipoPermiso=0&i_codigoEmpleado=57, which fills
            // the vacation list; the second request differs only in i_TipoPermiso=1.
            string parametro = string.Format("/SolicitudPermisos/GetSp_Solicitud_Permiso_Tipo?i_TipoPermiso={0}&i_codigoEmpleado={1}", 0, user.CodigoEmpleado);
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var response = await apiService.Get<Solicitud_Permiso_Tipo>(
                param.URLBase,
                "/api",
                parametro,
                user.TokenType,
                user.AccessToken);

            // On failure the loading flag is lowered and the second request is skipped, so the
            // permission list keeps whatever it held.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsVisibleLoading = false;
                return;
            }

            ReloadSolicitudPermisoTipo((List<Solicitud_Permiso_Tipo>)response.Result);



            string parametro2 = string.Format("/SolicitudPermisos/GetSp_Solicitud_Permiso_Tipo?i_TipoPermiso={0}&i_codigoEmpleado={1}", 1, user.CodigoEmpleado);
            var response3 = await apiService.Get<Solicitud_Permiso_Tipo>(
                param.URLBase,
                "/api",
                parametro2,
                user.TokenType,
                user.AccessToken);

            if (!response3.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response3.Message);
                IsVisibleLoading = false;
                return;
            }
            // Both lists are filled before the empty checks, so the flags reflect this load; a
            // failure of either request returns before reaching them.
            ReloadSolicitudPermisoTipo2((List<Solicitud_Permiso_Tipo>)response3.Result);

            IsVisibleLoading = false;

            if(Historial_Solicitud.Count == 0)
            {
                IsVisibleVac = true;
            }
            if (Historial_SolicitudPermiso.Count == 0)
            {
                IsVisiblePermiso = true;
            }
        }

        /// <summary>
        /// Replaces the vacation rows with new items holding copies of each model's listed fields;
        /// any field not listed keeps its default in the new item.
        /// </summary>
        private void ReloadSolicitudPermisoTipo(List<Solicitud_Permiso_Tipo> responseResult)
        {
            Historial_Solicitud.Clear();

            foreach (var solicitudPerTipo in responseResult)
            {
                this.Historial_Solicitud.Add(new HistorialPermVacItemViewModel
                {

                    idPermiso = solicitudPerTipo.idPermiso,
                    codigoEmpleado =solicitudPerTipo.codigoEmpleado,
                    fechaFinal = solicitudPerTipo.fechaFinal,
                    fechaInicial = solicitudPerTipo.fechaInicial,
                    EstadoLetra = solicitudPerTipo.EstadoLetra,
                    estado = solicitudPerTipo.estado,
                    TipoSolicitud = solicitudPerTipo.TipoSolicitud,
                    horaInicial = solicitudPerTipo.horaInicial,
                    horaFinal = solicitudPerTipo.horaFinal,
                    NumeroDias = solicitudPerTipo.NumeroDias,
                    NumeroHoras = solicitudPerTipo.NumeroHoras,
                    tipoPermiso = solicitudPerTipo.tipoPermiso,
                    observaciones = solicitudPerTipo.observaciones,
                    tipoFrecuencia =solicitudPerTipo.tipoFrecuencia,
                    horaAlmuerzo = solicitudPerTipo.horaAlmuerzo,
                    tiempoAlmuerzo = solicitudPerTipo.tiempoAlmuerzo,
                    CampoAdicional = solicitudPerTipo.CampoAdicional,
                });
            }
        }

        /// <summary>
        /// Same copy as above, into the permission collection and row type.
        /// </summary>
        private void ReloadSolicitudPermisoTipo2(List<Solicitud_Permiso_Tipo> responseResult)
        {
            Historial_SolicitudPermiso.Clear();

            foreach (var solicitudPerTipo in responseResult)
            {
                this.Historial_SolicitudPermiso.Add(new HistorialPermVaciones2ItemViewModel
                {

                    idPermiso = solicitudPerTipo.idPermiso,
                    codigoEmpleado = solicitudPerTipo.codigoEmpleado,
                    fechaFinal = solicitudPerTipo.fechaFinal,
                    fechaInicial = solicitudPerTipo.fechaInicial,
                     EstadoLetra =solicitudPerTipo.EstadoLetra,
                     estado =solicitudPerTipo.estado,
                     TipoSolicitud =solicitudPerTipo.TipoSolicitud,
                     horaInicial =solicitudPerTipo.horaInicial,
                     horaFinal = solicitudPerTipo.horaFinal,
                     NumeroDias = solicitudPerTipo.NumeroDias,
                     NumeroHoras = solicitudPerTipo.NumeroHoras,
                     tipoPermiso = solicitudPerTipo.tipoPermiso,
                     observaciones =solicitudPerTipo.observaciones,
                     tipoFrecuencia = solicitudPerTipo.tipoFrecuencia,
                     horaAlmuerzo = solicitudPerTipo.horaAlmuerzo,
                     tiempoAlmuerzo = solicitudPerTipo.tiempoAlmuerzo,
                     CampoAdicional = solicitudPerTipo.CampoAdicional,
                });
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }
        /// <summary>
        /// Restarts the full load of both lists, including the connectivity check and the
        /// empty-list flags.
        /// </summary>
        public void Refresh()
        {
            IsRefreshing = true;

            LoadHistorialSolicitudes();

            IsRefreshing = false;
        }

        public ICommand NewVacacionesCommand
        {
            get
            {
                return new RelayCommand(NewVacaciones);
            }
        }

        /// <summary>
        /// Starts a new vacation request in "add" mode with id 0, the current time for both dates
        /// and default values for the other fields. The view model is stored on MainViewModel
        /// before navigating, and the loading flag stays up until Navigate completes.
        /// </summary>
        private async void NewVacaciones()
        {

            NewSolicitud = "Add";
            IsVisibleLoading = true;



            MainViewModel.GetInstance().Solicitud = new SolicitudViewModel(
                    "add",
                    0,
                    DateTime.Now,
                     DateTime.Now,
                     0,
                    "I",
                    0,
                    "",
                    0,
                    "","",""
                    );

            await navigationService.Navigate("SolucitudesPage");

            IsVisibleLoading = false;
        }


        public ICommand NewPermisoCommand
        {
            get
            {
                return new RelayCommand(NewPermiso);
            }
        }

        /// <summary>
        /// Same as NewVacaciones, for the permission form and IsVisiblePermLoading.
        /// </summary>
        private async void NewPermiso()
        {

            NewSolicitud = "Add";
            IsVisiblePermLoading = true;


            MainViewModel.GetInstance().SolicitudPermisoEmp = new SolicitudPermisoEmpViewModel(
                    "add",
                    0,
                    DateTime.Now,
                     DateTime.Now,
                     0,
                    "I",
                    0,
                    "",
                    0,
                    "", "", ""
                    );

            await navigationService.Navigate("SolicitudPermisosEmpPage");

            IsVisiblePermLoading = false;
        }

        /// <summary>
        /// Removes the given row from the in-memory list only; nothing is sent to the API here. A
        /// row that is not in the list leaves the list unchanged.
        /// </summary>
        public Command<HistorialPermVacItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<HistorialPermVacItemViewModel>((product) =>
                {
                    Historial_Solicitud.Remove(product);
                });
            }
        }

        /// <summary>
        /// Permission-list counterpart of RemoveCommand.
        /// </summary>
        public Command<HistorialPermVaciones2ItemViewModel> RemovePermCommand
        {
            get
            {
                return new Command<HistorialPermVaciones2ItemViewModel>((product) =>
                {
                    Historial_SolicitudPermiso.Remove(product);
                });
            }
        }
    }
}
