/*
 * Lists inventory requisitions for a section supervisor. The sections come from the API for the
 * stored user; choosing a section, or changing Opcion while a section is selected, loads
 * requisitions in state P, A or R (Opcion 0, 1 or 2). A version counter makes sure only the newest
 * request fills SolicitudesReqInv. Before each request, LoadSolicitudes works out the aut and anul
 * flags from Opcion and Secc, and ReloadSolicitudes stamps them onto every item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class RequiInvJefxSecViewmodel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Backing field for SelectedSecciones.
        /// </summary>
        SeccionReqInv secciones;
        /// <summary>
        /// Increased by every LoadSolicitudes call; a response is used only if no later call has
        /// started.
        /// </summary>
        private int solicitudesVersion;
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<SeccionesRequisionesInvItemViewModel> SeccionesReqInv { get; set; }
        public ObservableCollection<SolicitudesRequiInvItemViewModel> SolicitudesReqInv { get; set; }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        /// <summary>
        /// A non-null section loads requisitions for the current opcion; values outside 0–2 load
        /// nothing. Unlike the Opcion setter, this load runs whether or not any handler is attached
        /// to PropertyChanged.
        /// </summary>
        public SeccionReqInv SelectedSecciones
        {
            get
            {
                return this.secciones;
            }

            set
            {
                if (this.secciones != value)
                {
                    this.secciones = value;
                    OnPropertyChanged("SelectedSecciones");
                    if (this.secciones != null)
                    {
                        if (opcion == 0)
                        {
                            // This date range ends at today's date, the same range the Opcion
                            // setter sends, so the same filter returns the same rows whichever
                            // property triggered the load.
                            LoadSolicitudes(
                                "P",
                                secciones.CodSeccion,
                                "13/03/1996",
                                DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                        }
                        if (opcion == 1)
                        {
                            LoadSolicitudes(
                                "A",
                                secciones.CodSeccion,
                                "13/03/1996",
                                DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                        }
                        if (opcion == 2)
                        {
                            LoadSolicitudes(
                                "R",
                                secciones.CodSeccion,
                                "13/03/1996",
                                DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Removes the item from the local collection only, with no API call. Each read creates a
        /// new Command.
        /// </summary>
        public Command<SolicitudesRequiInvItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<SolicitudesRequiInvItemViewModel>((product) =>
                {
                    this.SolicitudesReqInv.Remove(product);
                });
            }
        }

        /// <summary>
        /// Set by LoadSolicitudes before its request and copied by ReloadSolicitudes into every
        /// item's Autorizar and Anular.
        /// </summary>
        bool aut;
        bool anul;

        /// <summary>
        /// Maps 0, 1 and 2 to the state codes "P", "A" and "R". It starts at 0, and the
        /// constructor's parameter of the same name does not change it.
        /// </summary>
        int opcion;
        /// <summary>
        /// The reload is nested inside the PropertyChanged null check, so with no subscriber the
        /// new value is stored but nothing loads. A section must also be selected.
        /// </summary>
        public int Opcion
        {
            get
            {
                return this.opcion;
            }
            set
            {
                if (this.opcion != value)
                {
                    opcion = value;
                    if (this.PropertyChanged != null)
                    {

                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(Opcion)));
                        if (this.SelectedSecciones != null)
                        {
                            if (opcion == 0)
                            {
                                LoadSolicitudes(
                                    "P",
                                    SelectedSecciones.CodSeccion,
                                    "13/03/1996",
                                    DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                            }
                            if (opcion == 1)
                            {
                                LoadSolicitudes(
                                    "A",
                                    SelectedSecciones.CodSeccion,
                                    "13/03/1996",
                                    DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                            }
                            if (opcion == 2)
                            {
                                LoadSolicitudes(
                                    "R",
                                    SelectedSecciones.CodSeccion,
                                    "13/03/1996",
                                    DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }


            }
        }
        /// <summary>
        /// Set to 0 when the constructor receives a non-zero argument; in that mode LoadSolicitudes
        /// allows authorize for any Opcion other than 1.
        /// </summary>
        public int Secc { get; set; }
        public object itemEliminar = new SolicitudesRequiInvItemViewModel();
        /// <summary>
        /// Sections always load. A non-zero argument also loads pending requisitions straight away,
        /// with the section filter "0" and today's end date. A zero argument waits for a section to
        /// be chosen.
        /// </summary>
        public RequiInvJefxSecViewmodel(int opcion)
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();
            SeccionesReqInv = new ObservableCollection<SeccionesRequisionesInvItemViewModel>();
            SolicitudesReqInv = new ObservableCollection<SolicitudesRequiInvItemViewModel>();

            LoadSecciones();
            if (opcion != 0)
            {
                Secc = 0;
                LoadSolicitudes(
                          "P",
                          "0",
                          "13/03/1996",
                          DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            }
            else
            {
                Secc = 1;
            }
        }

        //BUSCAR LISTA DE SECCIONES
        //-------------------------
        private async void LoadSecciones()
        {
           
            // Without a connection the loading indicator is cleared and a message is shown. A
            // failed response shows the API's own message.
            if (!CrossConnectivity.Current.IsConnected)
            {
                IsIndicator = false;
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // For the user "u1", the resource becomes
            // "/EmpleadosC/QuavaNor/GetSP_SeccionesRequisionesInv?i_usuario=u1&i_opcion=SEC".
            string resourcesec = string.Format("/EmpleadosC/QuavaNor/GetSP_SeccionesRequisionesInv?" +
                                                "i_usuario={0}&" +
                                                "i_opcion=SEC",
                                                userASP.UserName);

            var responseSecciones = await this.apiService.Get<SeccionReqInv>(
                param.URLBase,
                "/api",
                resourcesec,
                userASP.TokenType,
                userASP.AccessToken);

            if (!responseSecciones.IsSuccess)
            {
                await dialogService.ShowMessage("Error", responseSecciones.Message);
                return;
            }
            ReloadSecciones((List<SeccionReqInv>)responseSecciones.Result);
        }

        /// <summary>
        /// A public field: writing it directly skips the change notification that the
        /// IsVisibleLoading setter raises.
        /// </summary>
        public bool _isVisibleLoading = false;

        public bool IsVisibleLoading
        {
            get { return _isVisibleLoading; }
            set
            {
                if (_isVisibleLoading != value)
                {
                    _isVisibleLoading = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleLoading)));
                    }
                }
            }
        }

        /// <summary>
        /// Clears the collection and copies each field. Autorizar and Anular take the current aut
        /// and anul values, so all items in one load share the same actions.
        /// </summary>
        void ReloadSolicitudes(List<SolicitudesReqInventario> result)
        {
            this.SolicitudesReqInv.Clear();
            foreach (var soli in result)
            {
                this.SolicitudesReqInv.Add(new SolicitudesRequiInvItemViewModel
                {
                    bod_alterno = soli.bod_alterno,
                    Seccion = soli.Seccion,
                    SEC_CODIGO = soli.SEC_CODIGO,
                    DEP_CODIGO = soli.DEP_CODIGO,
                    DescEstado = soli.DescEstado,
                    Sub_codigo = soli.Sub_codigo,
                    req_fechaSolicitud = soli.req_fechaSolicitud,
                    bod_descripcion = soli.bod_descripcion,
                    DIV_CODIGO = soli.DIV_CODIGO,
                    req_descripcion = soli.req_descripcion,
                    cod_ordenTrabajo = soli.cod_ordenTrabajo,
                    TotDollar = soli.TotDollar,
                    emp_codigo = soli.emp_codigo,
                    emp_codigoRecibe = soli.emp_codigoRecibe,
                    fon_codigo = soli.fon_codigo,
                    fecha_anula = soli.fecha_anula,
                    Nombres = soli.Nombres,
                    req_correlativo = soli.req_correlativo,
                    req_estado = soli.req_estado,
                    req_fAutoriza = soli.req_fAutoriza,
                    req_fEntrega = soli.req_fEntrega,
                    req_tipo = soli.req_tipo,
                    TotLps = soli.TotLps,
                    usu_anula = soli.usu_anula,
                    usu_autoriza = soli.usu_autoriza,
                    usu_codigo = soli.usu_codigo,
                    usu_entrega = soli.usu_entrega,
                    Autorizar = aut,
                    Anular = anul
                });
            }
        }

        /// <summary>
        /// Replaces the section list with code and name pairs; an empty response leaves it empty.
        /// </summary>
        void ReloadSecciones(List<SeccionReqInv> result)
        {
            this.SeccionesReqInv.Clear();
            foreach (var secc in result)
            {
                this.SeccionesReqInv.Add(new SeccionesRequisionesInvItemViewModel
                {
                    CodSeccion = secc.CodSeccion,
                    SEC_NOMBRE = secc.SEC_NOMBRE,
                });
            }
        }

        //BUSCAR LISTA DE SOLICITUDES
        //---------------------------
        private async void LoadSolicitudes(string i_estado, string i_filtroSeccion, string i_finicio, string i_ffinal)
        {
            // The counter is increased before the connectivity check, so even an offline call
            // makes earlier pending responses stale. If call A takes version 1 and call B takes
            // version 2, A's response is dropped when it arrives because 1 differs from 2.
            var version = ++solicitudesVersion;
            
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            // The list is emptied and the empty-result message is hidden before the request, so
            // the grid stays blank while loading, even if this response is later dropped.
            IsvisibleMsjinfo = false;
            SolicitudesReqInv.Clear();
            IsIndicator = true;
            // Pending, or the case where Secc is 0, allows authorize; authorized allows annul. For
            // rejected (2) with Secc 1, neither action is allowed.
            if (this.Opcion == 0 || this.Secc == 0)
            {
                this.aut = true;
                this.anul = false;
            }
            else if (this.Opcion == 2)
            {
                this.aut = false;
                this.anul = false;
            }
            // This if stands apart from the chain above. With Opcion 1 and Secc 0, the first
            // branch sets aut to true, then this block overrides it to anul true and aut false.
            if (this.Opcion == 1)
            {
                this.anul = true;
                this.aut = false;
            }

            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // With state "P", user "u1", section "5", a start value S and an end value E, the
            // query is
            // "?i_estado=P&i_usuario=u1&i_filtroSeccion=5&i_finicio=S&fFinal=E&i_opcion=SEC".
            string resourcesol = string.Format($@"/EmpleadosC/QuavaNor/Getsp_SolicitudesInventario?" +
                                                $@"i_estado={i_estado}&" +
                                                $@"i_usuario={userASP.UserName}&" +
                                                $@"i_filtroSeccion={i_filtroSeccion}&" +
                                                $@"i_finicio={i_finicio}&" +
                                                $@"fFinal={i_ffinal}&" +
                                                $@"i_opcion=SEC"
                                                );

            var responseSolicitudes = await this.apiService.Get<SolicitudesReqInventario>(
                param.URLBase,
                "/api",
                resourcesol,
                userASP.TokenType,
                userASP.AccessToken);

            // A stale call returns without touching the indicator or the list, leaving both to the
            // newer call.
            if (version != solicitudesVersion)
            {
                return;
            }

            // On failure the list stays empty and the empty-result message stays hidden, while the
            // indicator is turned off.
            if (!responseSolicitudes.IsSuccess)
            {
                IsIndicator = false;
                await dialogService.ShowMessage("Error", responseSolicitudes.Message);
                return;
            }
            IsIndicator = false;
            ReloadSolicitudes((List<SolicitudesReqInventario>)responseSolicitudes.Result);

            // The empty-result message appears only after a successful response with no rows.
            if (SolicitudesReqInv.Count == 0)
            {
                IsvisibleMsjinfo = true;
            }
        }

        /// <summary>
        /// Turned on by LoadSolicitudes while a request is in flight, and off when a current
        /// response is handled or the connection check fails in LoadSecciones.
        /// </summary>
        private bool isIndicator;
        public bool IsIndicator
        {
            get { return this.isIndicator; }
            set
            {
                if (this.isIndicator != value)
                {
                    this.isIndicator = value;
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }

        /// <summary>
        /// A public backing field for IsvisibleMsjinfo; assigning it directly skips the change
        /// notification.
        /// </summary>
        public bool isVisible;
        public bool IsvisibleMsjinfo
        {
            get { return this.isVisible; }
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsvisibleMsjinfo)));
                    }
                }
            }
        }
    }
}
