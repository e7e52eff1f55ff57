/*
 * Drives a screen that lists inventory requisitions for a chosen section. The constructor starts
 * an unawaited load that fills SeccionesReqInv from the API. Picking a section, or changing Opcion
 * to 0 or 1, calls LoadSolicitudes with state "A" or "R". LoadSolicitudes clears the list and sets
 * the aut/anul flags from Opcion before fetching the rows; if it is still the newest call by
 * solicitudesVersion, it copies the rows into SolicitudesReqInv with those flags. IsIndicator and
 * IsvisibleMsjinfo tell the view when a load is running and when it came back empty.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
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
    public class RequiInvRRHHViewmodel : INotifyPropertyChanged
    {
        #region Atribut
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;

        /// <summary>
        /// Currently picked section; its CodSeccion is the filter sent with each requisitions
        /// request.
        /// </summary>
        private SeccionReqInv secciones;
        /// <summary>
        /// Chooses the request state and the row flags: 0 sends "A" and marks rows Autorizar, 1
        /// sends "R" and marks rows Anular, and 2 clears both flags.
        /// </summary>
        private int opcion;
        /// <summary>
        /// aut and anul are set from Opcion at the start of each LoadSolicitudes and copied into
        /// Autorizar and Anular on every row that ReloadSolicitudes builds.
        /// </summary>
        private bool aut;
        private bool anul;
        /// <summary>
        /// Counts LoadSolicitudes calls; each call keeps its own number and drops its reply if a
        /// newer call has bumped this counter in the meantime.
        /// </summary>
        private int solicitudesVersion;
        #endregion Atribut

        #region constructor
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Its items derive from SeccionReqInv, so a picked item can be assigned to
        /// SelectedSecciones directly.
        /// </summary>
        public ObservableCollection<SeccionesRequisionesInvItemViewModel> SeccionesReqInv { get; set; }
        /// <summary>
        /// Rebuilt by each finished load, and cleared when a load starts, so the old rows disappear
        /// while the request runs.
        /// </summary>
        public ObservableCollection<SolicitudesRequiInvItemViewModel> SolicitudesReqInv { get; set; }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        public SeccionReqInv SelectedSecciones
        {
            get { return this.secciones; }

            set
            {
                // This is a reference comparison: setting the same instance again does not reload,
                // while a different object with the same code does.
                if (this.secciones != value)
                {
                    this.secciones = value;

                    OnPropertyChanged(nameof(SelectedSecciones));
                    // Setting the selection to null raises the change but leaves the current rows
                    // in place.
                    if (secciones != null)
                    {

                        // Any Opcion other than 0 or 1, such as 2, matches neither branch, so
                        // nothing is loaded.
                        if (opcion == 0)
                        {

                            // The date range runs from a fixed start to today, so every load asks
                            // for the same window whatever section is chosen.
                            LoadSolicitudes("A", secciones.CodSeccion, "13/03/1996", DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                        }
                        if (opcion == 1)
                        {
                            LoadSolicitudes("R", secciones.CodSeccion, "13/03/1996", DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }
        public int Opcion
        {
            get { return this.opcion; }

            set
            {
                if (this.opcion != value)
                {
                    this.opcion = value;

                    // The reload sits inside this subscriber check, so changing Opcion before any
                    // handler is attached stores the value without loading.
                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(Opcion)));

                        // Reload only when a section is already chosen; otherwise the new Opcion
                        // takes effect at the next section pick.
                        if (SelectedSecciones != null)
                        {
                            if (opcion == 0)
                            {

                                LoadSolicitudes("A", SelectedSecciones.CodSeccion, "13/03/1996", DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                            }
                            if (opcion == 1)
                            {
                                LoadSolicitudes("R", SelectedSecciones.CodSeccion, "13/03/1996", DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                            }

                        }
                    }
                }
            }
        }



        public object itemEliminar = new SolicitudesRequiInvItemViewModel();
        public RequiInvRRHHViewmodel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            SeccionesReqInv = new ObservableCollection<SeccionesRequisionesInvItemViewModel>();
            SolicitudesReqInv = new ObservableCollection<SolicitudesRequiInvItemViewModel>();
            // Not awaited: the constructor returns before the sections arrive, and any failure
            // surfaces later as a dialog from LoadSecciones.
            LoadSecciones();


        }

        private async void LoadSecciones()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                IsIndicator = false;
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }


            // Uses the first stored user and parameter rows, or null when none exist; the user
            // name, token type, access token and base URL below come from them.
            var Usuario = DataSQLite.Instancia.GetAllUser().Any() ?
                DataSQLite.Instancia.GetAllUser().First() : null;
            var Parametro = DataSQLite.Instancia.GetAllParam().Any() ?
                            DataSQLite.Instancia.GetAllParam().First() : null;


            #region "api/GetSP_SeccionesRequisionesInv"

            // Same endpoint as SolicitudERViewModel.LoadSecciones, which sends i_opcion=ER instead
            // of RRH.
            var url = $"/EmpleadosC/QuavaNor/GetSP_SeccionesRequisionesInv?i_usuario={(Usuario).UserName}&i_opcion=RRH";

            var response = await apiService.Get<SeccionReqInv>(
                Parametro.URLBase, "/api", url, Usuario.TokenType, Usuario.AccessToken);


            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            var Res = ((List<SeccionReqInv>)response.Result);
            ReloadSecciones(Res);
            #endregion "api/GetSP_SeccionesRequisionesInv"

        }
        private async void LoadSolicitudes(string i_estado, string i_filtroSeccion, string i_finicio, string i_ffinal)
        {
            // The counter is bumped before the connectivity check, so even a call that stops
            // offline causes a request already in flight to be dropped when it returns.
            var version = ++solicitudesVersion;
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // Hides the empty-list message and clears the previous rows before the request, so the
            // last section's rows are not shown while waiting.
            IsvisibleMsjinfo = false;
            SolicitudesReqInv.Clear();
            IsIndicator = true;

            // The flags are set before the await and read later by ReloadSolicitudes; because of
            // the version check, only the newest call's flags reach the rows.
            if (Opcion == 0)
            {
                aut = true;
                anul = false;
            }

            if (Opcion == 1)
            {
                anul = true;
                aut = false;
            }
            if (Opcion == 2)
            {
                aut = false;
                anul = false;
            }
            var Usuario = DataSQLite.Instancia.GetAllUser().Any() ?
                DataSQLite.Instancia.GetAllUser().First() : null;
            var Parametro = DataSQLite.Instancia.GetAllParam().Any() ?
                            DataSQLite.Instancia.GetAllParam().First() : null;


            #region "api/Getsp_SolicitudesInventario"

            var url = $"/EmpleadosC/QuavaNor/Getsp_SolicitudesInventario?i_estado={i_estado}&i_usuario={(Usuario).UserName}&i_filtroSeccion={i_filtroSeccion}&i_finicio={i_finicio}&fFinal={i_ffinal}&i_opcion=RRH";

            var response = await apiService.Get<SolicitudesReqInventario>(
                                Parametro.URLBase, "/api", url, Usuario.TokenType, Usuario.AccessToken);

            // Example: picking section X starts call 1, then section Y starts call 2; when call
            // 1's reply arrives, 1 != 2, so it returns without touching the list or IsIndicator,
            // which call 2 still controls.
            if (version != solicitudesVersion)
            {
                return;
            }

            // A failed request that is still current clears the spinner and shows the server's
            // message; the list stays empty from the earlier Clear.
            if (!response.IsSuccess)
            {
                IsIndicator = false;
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            IsIndicator = false;
            var Res1 = ((List<SolicitudesReqInventario>)response.Result);
            ReloadSolicitudes(Res1);

            // An empty reply turns on the info message in place of the list.
            if (SolicitudesReqInv.Count == 0)
            {
                IsvisibleMsjinfo = true;
            }

            #endregion "api/Getsp_SolicitudesInventario"
        }

        /// <summary>
        /// Replaces the list with the rows of the last load; an earlier load's reply is dropped.
        /// </summary>
        private void ReloadSolicitudes(List<SolicitudesReqInventario> result)
        {
            // Clears again, so a call to this method replaces the list rather than appending to
            // it.
            this.SolicitudesReqInv.Clear();

            foreach (var invOption in result)
            {
                // Each server row becomes a new item view model with every field copied; Autorizar
                // and Anular come from aut and anul, so all rows of one load share the same pair.
                this.SolicitudesReqInv.Add(new SolicitudesRequiInvItemViewModel
                {

                    bod_alterno = invOption.bod_alterno,
                    Seccion = invOption.Seccion,
                    SEC_CODIGO = invOption.SEC_CODIGO,
                    DEP_CODIGO = invOption.DEP_CODIGO,
                    DescEstado = invOption.DescEstado,
                    Sub_codigo = invOption.Sub_codigo,
                    req_fechaSolicitud = invOption.req_fechaSolicitud,
                    bod_descripcion = invOption.bod_descripcion,
                    DIV_CODIGO = invOption.DIV_CODIGO,
                    req_descripcion = invOption.req_descripcion,
                    cod_ordenTrabajo = invOption.cod_ordenTrabajo,
                    TotDollar = invOption.TotDollar,
                    emp_codigo = invOption.emp_codigo,
                    emp_codigoRecibe = invOption.emp_codigoRecibe,
                    fon_codigo = invOption.fon_codigo,
                    fecha_anula = invOption.fecha_anula,
                    Nombres = invOption.Nombres,
                    req_correlativo = invOption.req_correlativo,
                    req_estado = invOption.req_estado,
                    req_fAutoriza = invOption.req_fAutoriza,
                    req_fEntrega = invOption.req_fEntrega,
                    req_tipo = invOption.req_tipo,
                    TotLps = invOption.TotLps,
                    usu_anula = invOption.usu_anula,
                    usu_autoriza = invOption.usu_autoriza,
                    usu_codigo = invOption.usu_codigo,
                    usu_entrega = invOption.usu_entrega,
                    Autorizar = aut,
                    Anular = anul


                });
            }
        }



        private void ReloadSecciones(List<SeccionReqInv> result)
        {
            // Replaces rather than merges: the section list is cleared and rebuilt in reply order.
            this.SeccionesReqInv.Clear();

            foreach (var invOption in result)
            {
                this.SeccionesReqInv.Add(new SeccionesRequisionesInvItemViewModel
                {
                    CodSeccion = invOption.CodSeccion,
                    SEC_NOMBRE = invOption.SEC_NOMBRE,

                });
            }
        }

        /// <summary>
        /// A new Command is built on each read; running it removes the given item from
        /// SolicitudesReqInv only, with no API call here.
        /// </summary>
        public Command<SolicitudesRequiInvItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<SolicitudesRequiInvItemViewModel>((product) =>
                {
                    SolicitudesReqInv.Remove(product);
                });
            }
        }


        public bool _isVisibleLoading;

        public bool IsVisibleLoading
        {
            get { return this._isVisibleLoading; }

            set
            {
                if (this._isVisibleLoading != value)
                {
                    this._isVisibleLoading = value;

                    if (this.PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleLoading)));
                    }
                }
            }
        }

        private bool isIndicator;
        /// <summary>
        /// Set true when a requisitions load starts and false when the newest load finishes or
        /// fails; LoadSecciones also sets it false when offline.
        /// </summary>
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
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }

        public bool isVisible;
        /// <summary>
        /// Tells the view to show its empty-result message; it is hidden at the start of each load
        /// and shown when the newest load returns zero rows.
        /// </summary>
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
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleMsjinfo)));
                    }
                }
            }
        }
        #endregion constructor

    }
}
