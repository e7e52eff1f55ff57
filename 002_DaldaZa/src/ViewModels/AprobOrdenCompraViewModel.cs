/*
 * Lists purchase requests awaiting approval for whichever approver role the user picks. On
 * construction it reads the user's access rules from the API and adds a role entry for each of the
 * codes "1" to "5" that the rules grant. Choosing a role, refreshing or running a filter all lead
 * to LoadSolicitudes. That method queries the API with the role code as i_modolst and a filter
 * mode as i_Opcion: "3" for no filter, "1" for year, month and request number, "2" for
 * description. It then rebuilds AprobOC. Opcion and the two filter commands switch which filter
 * panel is visible, and FiltroFecha picks its mode from that visibility.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using DaldaZa.Views;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Every property setter here raises PropertyChanged only when the new value differs from the
    /// stored one, so assigning the same value again causes no UI update and no reload.
    /// </summary>
    public class AprobOrdenCompraViewModel: INotifyPropertyChanged
    {
        #region Services
        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Attributes
        private bool isRefreshing;
        /// <summary>
        /// Backing field of IsVisibleLoading; writing it directly skips the PropertyChanged
        /// notification that the property setter raises.
        /// </summary>
        public bool _isVisibleLoading;
        /// <summary>
        /// Role code of the last successful load; ReloadSoli stamps it on each row as i_modolst.
        /// </summary>
        private string modoList;
        #endregion
        #region Properties
        public ObservableCollection<AutorizadorComprasCbItemViewModel> Autorizadores { get; set; }
        public ObservableCollection<AprobOrdenCompraItemViewModel> AprobOC { get; set; }
        public bool IsRefreshing
        {
            set
            {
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
                return isRefreshing;
            }
        }

        public bool IsVisibleLoading
        {
            set
            {
                if (_isVisibleLoading != value)
                {
                    _isVisibleLoading = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleLoading)));
                    }
                }
            }
            get
            {
                return _isVisibleLoading;
            }
        }

        /// <summary>
        /// Year text for the request-number search; FiltroFecha requires it to be non-empty.
        /// </summary>
        public String anio { set; get; }
        /// <summary>
        /// Zero-based month index where -1 means none chosen; FiltroFecha rejects negative values
        /// and sends mes + 1.
        /// </summary>
        public int mes { set; get; }

        /// <summary>
        /// Request number text; FiltroFecha rejects it when empty or when it contains a dot.
        /// </summary>
        public String OrdenCSC { set; get; }

        /// <summary>
        /// Description search text; FiltroFecha turns null into an empty string and trims it before
        /// sending.
        /// </summary>
        public String Filter { set; get; }

        bool isvisibleDescrip;
        public bool IsvisibleDescrip
        {
            set
            {
                if (isvisibleDescrip != value)
                {
                    isvisibleDescrip = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleDescrip)));
                    }
                }
            }
            get
            {
                return isvisibleDescrip;
            }
        }


        bool isvisibleSolicitud;
        public bool IsvisibleSolicitud
        {
            set
            {
                if (isvisibleSolicitud != value)
                {
                    isvisibleSolicitud = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleSolicitud)));
                    }
                }
            }
            get
            {
                return isvisibleSolicitud;
            }
        }

        bool opcion;
        /// <summary>
        /// False shows the request-number panel and true the description panel. The panel flags are
        /// set only inside the PropertyChanged null check, so with no subscriber attached only the
        /// field changes.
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
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Opcion)));
                        if (!opcion)
                        {
                            this.IsvisibleDescrip = false;
                            this.IsvisibleSolicitud = true;
                        }
                        if (opcion)
                        {
                            this.IsvisibleDescrip = true;
                            this.IsvisibleSolicitud = false;
                        }

                    }


                }

            }
            get
            {
                return opcion;
            }
        }

        #region Attributes

        bool isIndicator;
        #endregion
        public bool IsIndicator
        {
            set
            {
                if (isIndicator != value)
                {
                    isIndicator = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
            get
            {
                return isIndicator;
            }
        }

        bool isvisibleMsjinfo;
        public bool IsvisibleMsjinfo
        {
            set
            {
                if (isvisibleMsjinfo != value)
                {
                    isvisibleMsjinfo = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleMsjinfo)));
                    }
                }
            }
            get
            {
                return isvisibleMsjinfo;
            }
        }

        bool ipcionBusqueda;
        public bool OpcionBusqueda
        {
            set
            {
                if (ipcionBusqueda != value)
                {
                    ipcionBusqueda = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(OpcionBusqueda)));
                    }
                }
            }
            get
            {
                return ipcionBusqueda;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local before testing it, so an unsubscribe between the check and
        /// the call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        AutorizadoresOC autorizadoresOC;
        /// <summary>
        /// Selecting a role with ID 1 to 5 immediately loads that role's unfiltered list (mode
        /// "3"). A null selection or any other ID only stores the value and notifies.
        /// </summary>
        public AutorizadoresOC SelectedAutorizadoresOC
        {
            get { return autorizadoresOC; }
            set
            {
                if (autorizadoresOC != value)
                {
                    this.autorizadoresOC = value;
                    OnPropertyChanged("SelectedAutorizadoresOC");

                    if (autorizadoresOC != null)
                    {
                        if (autorizadoresOC.ID == 1) { LoadSolicitudes("1", "3", "", "", "", ""); }
                        if (autorizadoresOC.ID == 2) { LoadSolicitudes("2", "3", "", "", "", ""); }
                        if (autorizadoresOC.ID == 3) { LoadSolicitudes("3", "3", "", "", "", ""); }
                        if (autorizadoresOC.ID == 4) { LoadSolicitudes("4", "3", "", "", "", ""); }
                        if (autorizadoresOC.ID == 5) { LoadSolicitudes("5", "3", "", "", "", ""); }

                    }
                }
            }
        }



        #endregion


        /// <summary>
        /// Starts as a new, empty item and is not reassigned anywhere in this class.
        /// </summary>
        public object item2 = new AprobOrdenCompraItemViewModel();
        #region Constructors
        /// <summary>
        /// A nonzero opcion1 starts an unfiltered load for that role code without waiting for the
        /// role list. LoadAccesosAu is async void, so both requests run at the same time and the
        /// constructor returns before either finishes.
        /// </summary>
        public AprobOrdenCompraViewModel(int opcion1)
        {
            this.dataService = new DataService();
            apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();

            Autorizadores = new ObservableCollection<AutorizadorComprasCbItemViewModel>();
            AprobOC = new ObservableCollection<AprobOrdenCompraItemViewModel>();
            Opcion = false;
            OpcionBusqueda = false;
            // -1 marks that no month has been picked yet; FiltroFecha checks for it before
            // searching.
            mes = -1;
            LoadAccesosAu();
            if (opcion1 != 0)
                LoadSolicitudes(opcion1.ToString(), "3", "", "", "", "");
        }
        #endregion Constructors



        #region Methods
        /// <summary>
        /// Needs a stored user and parameter row in the local SQLite store. With no connection it
        /// shows an error and adds no roles; a failed or null response navigates back instead.
        /// </summary>
        private async void LoadAccesosAu()
        {
            if (!CrossConnectivity.Current.IsConnected) { await this.dialogService.ShowMessage("Error", "Revisa tú conexión a Internet."); return; }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string endPoint4 = string.Format("/EmpleadosC/QuavaNor/Getsp_segu_accxusu_App?i_operacion=AUT&i_accion=Null&i_usuario={0}", user.UserName);
            var response = await this.apiService.GetSinList<AccesosZF>(param.URLBase, "/api", endPoint4, user.TokenType, user.AccessToken);
            if (!response.IsSuccess) { await navigationService.Back(); return; }
            var accesos = (AccesosZF)response.Result;
            if (accesos == null) { await navigationService.Back(); return; }
            // The comma-separated access string becomes the static Permisos.Reglasusuario list,
            // overwriting what was stored there. The checks below ask TieneRegla about codes "1"
            // to "5", and each code that passes adds one role entry with the matching ID.
            Classes.Permisos.Reglasusuario = accesos.accesos.Split(',');


            if (Classes.Permisos.TieneRegla("1")) Autorizadores.Add(new AutorizadorComprasCbItemViewModel { Descripcion = "autorizar como jefe de seccion", ID = 1, mnuAut = "Aut. Por Sección" });
            if (Classes.Permisos.TieneRegla("2")) Autorizadores.Add(new AutorizadorComprasCbItemViewModel { Descripcion = "autorizar jefe recursos Humanos", ID = 2, mnuAut = "Aut. RRHH" });
            if (Classes.Permisos.TieneRegla("3")) Autorizadores.Add(new AutorizadorComprasCbItemViewModel { Descripcion = "autorizar jefe de compras", ID = 3, mnuAut = "Aut. Compras" });
            if (Classes.Permisos.TieneRegla("4")) Autorizadores.Add(new AutorizadorComprasCbItemViewModel { Descripcion = "autorizacion gerente de negocio", ID = 4, mnuAut = "Aut. Gerente de Negocio" });
            if (Classes.Permisos.TieneRegla("5")) Autorizadores.Add(new AutorizadorComprasCbItemViewModel { Descripcion = "autorizar como Activos Fijos", ID = 5, mnuAut = "Aut. Activo Fijo" });

        }

        /// <summary>
        /// Every argument goes into the query as a string: the role code, the filter mode, then
        /// year, month, request number and description, any of which may be empty. On failure the
        /// list stays cleared, the indicator drops and the server message is shown, and
        /// IsvisibleMsjinfo stays false.
        /// </summary>
        private async void LoadSolicitudes(String i_modolst, String i_Opcion, String i_year, String i_mes, String i_solicitud, String i_descripcion)
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Clearing before the await removes the old rows while the new ones load.
            AprobOC.Clear();
            IsvisibleMsjinfo = false;

            this.IsIndicator = true;
            // The description is escaped; the other values go into the query string as they are.
            String endPont = String.Format("/EmpleadosC/QuavaNor/GetSP_List_SC?i_operacion=LST&i_accion=SC&i_usuario={0}&i_Opcion={1}&i_modolst={2}&" +
                                          "i_year={3}&i_mes={4}&i_solicitud={5}&i_descripcion={6}", user.UserName, i_Opcion, i_modolst, i_year, i_mes, i_solicitud, Uri.EscapeDataString(i_descripcion ?? ""));
            // Overlapping calls, such as a selection change during a load, each finish
            // independently; because ReloadSoli clears again, the call that finishes last decides
            // which rows are shown.
            var respose = await this.apiService.Get<SolicitudesCompra>(param.URLBase, "/api", endPont, user.TokenType, user.AccessToken);

            if (!respose.IsSuccess) {
                await this.dialogService.ShowMessage("Error", respose.Message);
                this.IsIndicator = false;
                return;
            }

            this.IsIndicator = false;
            // modoList is set before ReloadSoli so the new rows carry this call's role code.
            this.modoList = i_modolst;

            // The response Result must be a List<SolicitudesCompra> for this cast to succeed.
            this.ReloadSoli((List<SolicitudesCompra>)respose.Result);

            // The empty-list message is shown only when the load succeeded and returned no rows.
            if (AprobOC.Count != 0) { this.IsvisibleMsjinfo = false; } else { this.IsvisibleMsjinfo = true; }
        }

        /// <summary>
        /// Copies every field of each returned request into a new row and adds the current
        /// modoList. The list passed in must not be null, because it is enumerated directly.
        /// </summary>
        private void ReloadSoli(List<SolicitudesCompra> responseResult)
        {
            AprobOC.Clear();

            foreach (var item in responseResult)
            {
                AprobOC.Add(new AprobOrdenCompraItemViewModel
                {
                    FIngreso = item.FIngreso,
                    SC = item.SC,
                    Seccion = item.Seccion,
                    Solicitud = item.Solicitud,
                    Año = item.Año,
                    Descripcion = item.Descripcion,
                    Mes = item.Mes,
                    Moneda = item.Moneda,
                    Nombre = item.Nombre,
                    Tipo = item.Tipo,
                    Valor = item.Valor,
                    i_modolst = this.modoList,
                    pro_codigo = item.pro_codigo,
                    pro_nombre = item.pro_nombre
                });
            }
        }

        public ICommand MostrarFiltroSolCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltro);
            }
        }

        /// <summary>
        /// Produces the same panel state as setting Opcion to false, but leaves Opcion itself
        /// unchanged.
        /// </summary>
        private void MostrarFiltro()
        {
            this.IsvisibleDescrip = false;
            this.IsvisibleSolicitud = true;
        }

        public ICommand MostrarFiltroDescCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltroDesc);
            }
        }

        /// <summary>
        /// Produces the same panel state as setting Opcion to true, but leaves Opcion itself
        /// unchanged.
        /// </summary>
        private void MostrarFiltroDesc()
        {
            this.IsvisibleSolicitud = false;
            this.IsvisibleDescrip = true;
        }

        public ICommand FiltroFechaCommand
        {
            get
            {
                return new RelayCommand(FiltroFecha);
            }
        }
        /// <summary>
        /// In request-number mode it needs a year, a month index of 0 or more, and a request
        /// number, and then sends mode "1". In description mode it sends mode "2" with the trimmed
        /// text. With neither panel visible it does nothing. Both modes need a selected role: with
        /// none selected a notice is shown, and an ID outside 1 to 5 sends nothing.
        /// </summary>
        public async void FiltroFecha()
        {
            if (this.IsvisibleSolicitud)
            {
                if (String.IsNullOrEmpty(this.anio))
                {
                    await this.dialogService.ShowMessage("Notificación", "Debe seleccionar un Año");
                    this.IsIndicator = false;
                    return;
                }

                if (this.mes < 0)
                {
                    await this.dialogService.ShowMessage("Notificación", "Debe seleccionar un mes");
                    this.IsIndicator = false;
                    return;
                }


                if (String.IsNullOrEmpty(OrdenCSC))
                {
                    await this.dialogService.ShowMessage("Notificación", "Debe ingresar el Codigo de Solicitud");
                    this.IsIndicator = false;
                    return;
                }

                // A value such as "12.5" is rejected here; this check looks only for a dot.
                if (OrdenCSC.Contains(".")) { await this.dialogService.ShowMessage("Notificación", "Solo se permite el ingreso de números"); return; }

                // The picker index is zero-based: the fifth month gives mes 4, and "5" is sent.
                int mesEnvio = mes + 1;


                if (SelectedAutorizadoresOC != null)
                {
                    if (SelectedAutorizadoresOC.ID == 1) { LoadSolicitudes("1", "1", anio, mesEnvio.ToString(), OrdenCSC, ""); return; }
                    if (SelectedAutorizadoresOC.ID == 2) { LoadSolicitudes("2", "1", anio, mesEnvio.ToString(), OrdenCSC, ""); return; }
                    if (SelectedAutorizadoresOC.ID == 3) { LoadSolicitudes("3", "1", anio, mesEnvio.ToString(), OrdenCSC, ""); return; }
                    if (SelectedAutorizadoresOC.ID == 4) { LoadSolicitudes("4", "1", anio, mesEnvio.ToString(), OrdenCSC, ""); return; }
                    if (SelectedAutorizadoresOC.ID == 5) { LoadSolicitudes("5", "1", anio, mesEnvio.ToString(), OrdenCSC, ""); return; }
                }
                else { await this.dialogService.ShowMessage("Notificación", "Debe seleccionar un Registro."); return; }
            }
            else
            {
                if (this.IsvisibleDescrip)
                {
                    if (SelectedAutorizadoresOC != null)
                    {
                        // A search with no text typed sends an empty description.
                        if (this.Filter == null) this.Filter = "";
                        // For example, a filter of "  tubo " is sent as "tubo" and then escaped by
                        // LoadSolicitudes.
                        if (SelectedAutorizadoresOC.ID == 1) { LoadSolicitudes("1", "2", "", "", "", this.Filter.Trim().ToString()); return; }
                        if (SelectedAutorizadoresOC.ID == 2) { LoadSolicitudes("2", "2", "", "", "", this.Filter.Trim().ToString()); return; }
                        if (SelectedAutorizadoresOC.ID == 3) { LoadSolicitudes("3", "2", "", "", "", this.Filter.Trim().ToString()); return; }
                        if (SelectedAutorizadoresOC.ID == 4) { LoadSolicitudes("4", "2", "", "", "", this.Filter.Trim().ToString()); return; }
                        if (SelectedAutorizadoresOC.ID == 5) { LoadSolicitudes("5", "2", "", "", "", this.Filter.Trim().ToString()); return; }
                    }
                    else { await this.dialogService.ShowMessage("Notificación", "Debe seleccionar un Registro."); return; }
                }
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
        /// Hides both filter panels and reloads the selected role's unfiltered list. IsRefreshing
        /// turns off as soon as LoadSolicitudes starts, because that async void method cannot be
        /// awaited; IsIndicator follows the actual load.
        /// </summary>
        public void Refresh()
        {
            this.IsRefreshing = true;

            if (SelectedAutorizadoresOC != null)
            {
                IsvisibleSolicitud = false;
                IsvisibleDescrip = false;

                if (SelectedAutorizadoresOC.ID == 1) { LoadSolicitudes("1", "3", "", "", "", ""); }
                if (SelectedAutorizadoresOC.ID == 2) { LoadSolicitudes("2", "3", "", "", "", ""); }
                if (SelectedAutorizadoresOC.ID == 3) { LoadSolicitudes("3", "3", "", "", "", ""); }
                if (SelectedAutorizadoresOC.ID == 4) { LoadSolicitudes("4", "3", "", "", "", ""); }
                if (SelectedAutorizadoresOC.ID == 5) { LoadSolicitudes("5", "3", "", "", "", ""); }
            }
            this.IsRefreshing = false;
        }

        public object item { get; set; }

        /// <summary>
        /// Removes the given row from AprobOC; ObservableCollection.Remove changes nothing when the
        /// row is not in the list.
        /// </summary>
        public Command<AprobOrdenCompraItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<AprobOrdenCompraItemViewModel>((product) =>
                {
                    AprobOC.Remove(product);
                });
            }
        }
        #endregion
    }

}
