/*
 * Page view model for authorising journal entries: it loads the user's sections when constructed,
 * then loads entries for the chosen section filtered by description, by date range or by section
 * alone. Choosing a section, the two filter commands and Refresh all lead into LoadSolicitudes,
 * which clears the list, queries GetSP_AsientoDiario and rebuilds the list as
 * AprobacionADItemViewModel rows. IsvisibleDescrip and IsvisibleFechas act as the filter mode and
 * decide which query a reload sends. Row view models reach this instance through MainViewModel to
 * toggle IsVisibleLoading and to remove a processed entry through RemoveCommand.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;
using Plugin.Connectivity;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace DaldaZa.ViewModels
{
    public class AprobacionAsientoDiarioViewModel : INotifyPropertyChanged
    {
        #region Atributtes
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        private SeccionReqInv secciones;
        private bool isvisibleDescrip;
        private bool isvisibleFechas;
        private bool isvisibleseccion;
        private bool isRefreshing;
        /// <summary>
        /// Backing field of IsVisibleLoading, which row view models set while their post is
        /// pending.
        /// </summary>
        public bool _isVisibleLoading;
        private bool isIndicator;
        /// <summary>
        /// Backing field of IsvisibleMsjinfo, the notice shown when a load returns no entries.
        /// </summary>
        public bool isVisible;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared slot that row view models read as the entry to remove after authorising; it
        /// starts as an empty row instance.
        /// </summary>
        public object item2 = new AprobacionADItemViewModel();
        #endregion

        #region Properties

        /// <summary>
        /// Filter and the two dates are plain auto-properties: the view can write them, but a
        /// change raises no notification and triggers no reload by itself.
        /// </summary>
        public string Filter { get; set; }
        public DateTime FechaIni { get; set; }
        public DateTime FechaFin { get; set; }
        public ObservableCollection<AprobacionADItemViewModel> SolicitudAprobAD { get; set; }
        public ObservableCollection<SeccionesRequisionesInvItemViewModel> SeccionesAD { get; set; }

        /// <summary>
        /// With no argument the caller's member name is used; SelectedSecciones passes its name
        /// explicitly instead.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Choosing a section reloads at once. Description mode with a non-empty Filter queries by
        /// text, date mode queries by range, and anything else queries by section only. Assigning
        /// the same value does nothing, and setting null only raises the change.
        /// </summary>
        public SeccionReqInv SelectedSecciones
        {
            set
            {
                if (secciones != value)
                {
                    secciones = value;
                    OnPropertyChanged("SelectedSecciones");
                    if (secciones != null)
                    {
                        // Description mode with an empty Filter falls through to the date check
                        // and then to the section-only query.
                        if (IsvisibleDescrip && !string.IsNullOrEmpty(Filter))
                        {
                            LoadSolicitudes(SelectedSecciones.CodSeccion, "", "", Filter.Trim(), "Des");
                        }
                        else if (IsvisibleFechas)
                        {
                            // Both dates are sent as a two-digit day and month and a four-digit
                            // year, slash-separated, whatever the device culture.
                            LoadSolicitudes(SelectedSecciones.CodSeccion, FechaIni.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), FechaFin.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "", "FEC");
                        }
                        else
                        {
                            LoadSolicitudes(SelectedSecciones.CodSeccion, "", "", "", "Sec");

                        }
                    }
                }
            }
            get { return secciones; }
        }
        public bool IsvisibleDescrip
        {
            get { return isvisibleDescrip; }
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
        }

        public bool IsvisibleFechas
        {
            get { return isvisibleFechas; }
            set

            {
                if (isvisibleFechas != value)
                {
                    isvisibleFechas = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleFechas)));

                    }
                }
            }
        }
        public bool IsvisibleSeccion
        {
            get { return isvisibleseccion; }
            set

            {
                if (isvisibleseccion != value)
                {
                    isvisibleseccion = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleSeccion)));
                    }
                }
            }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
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
        }
        #endregion

        #region Constructors
        /// <summary>
        /// IsvisibleSeccion starts true. LoadSecciones is async void, so the constructor returns
        /// before any sections arrive.
        /// </summary>
        public AprobacionAsientoDiarioViewModel()
        {
            dataService = new DataService();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            SolicitudAprobAD = new ObservableCollection<AprobacionADItemViewModel>();
            SeccionesAD = new ObservableCollection<SeccionesRequisionesInvItemViewModel>();
            IsvisibleSeccion = true;
            LoadSecciones();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Needs a connection and a stored user and parameter row; on a failed request it shows the
        /// server's message and leaves SeccionesAD as it was.
        /// </summary>
        private async void LoadSecciones()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var url = $"/EmpleadosC/QuavaNor/GetSP_SeccionesRequisionesInv?i_usuario={user.UserName}&i_opcion=SEC";

            var response = await apiService.Get<SeccionReqInv>(param.URLBase, "/api", url, user.TokenType, user.AccessToken);
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            // The cast assumes Result is a List of SeccionReqInv whenever IsSuccess is true.
            ReloadSecciones((List<SeccionReqInv>)response.Result);
        }

        /// <summary>
        /// Only i_descripcion is URL-escaped: "caja chica" is sent as caja%20chica. The section,
        /// the dates and the option go into the query string as given.
        /// </summary>
        private async void LoadSolicitudes(string i_seccion, string i_fechaini, string i_fechafin, string i_descripcion, string i_opcion)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }
            // The list is emptied before the request, so old entries disappear while IsIndicator
            // shows progress.
            SolicitudAprobAD.Clear();
            this.IsIndicator = true;
            
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            var url = $"/EmpleadosC/QuavaNor/GetSP_AsientoDiario?i_seccion={i_seccion}&i_fechaini={i_fechaini}&i_fechafin={i_fechafin}&i_descripcion={Uri.EscapeDataString(i_descripcion ?? "")}&i_username={user.UserName}&i_Opcion={i_opcion}";

            var response = await apiService.Get<AsientoDiario>(param.URLBase, "/api", url, user.TokenType, user.AccessToken);
            // On error the indicator is switched off, but IsvisibleMsjinfo keeps its earlier
            // value.
            if (!response.IsSuccess)
            {
                this.IsIndicator = false;
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            ReloadSolicitudesAD((List<AsientoDiario>)response.Result);
            
            this.IsIndicator = false;

            // The empty-result notice is shown exactly when the rebuilt list has no rows.
            if (SolicitudAprobAD.Count == 0)
            {
                IsvisibleMsjinfo = true;
            }
            else
            {
                IsvisibleMsjinfo = false;
            }
        }

        /// <summary>
        /// Copies each AsientoDiario into a new row view model, so every row carries its own
        /// authorise and deny commands; clearing first makes the result replace the list instead of
        /// adding to it.
        /// </summary>
        private void ReloadSolicitudesAD(List<AsientoDiario> result)
        {
            this.SolicitudAprobAD.Clear();
            foreach (var product in result)
            {
                SolicitudAprobAD.Add(new AprobacionADItemViewModel
                {
                    Año = product.Año,
                    Debe = product.Debe,
                    Descripcion = product.Descripcion,
                    Estado = product.Estado,
                    Fecha = product.Fecha,
                    sec_nombre = product.sec_nombre,
                    Haber = product.Haber,
                    Seccion = product.Seccion,
                    Mes = product.Mes,
                    Moneda = product.Moneda,
                    Partida = product.Partida,
                    Tasa = product.Tasa, 
                    tem_codigo = product.tem_codigo
                });
            }
        }

        /// <summary>
        /// Same replace pattern for sections, keeping only the code and the name.
        /// </summary>
        private void ReloadSecciones(List<SeccionReqInv> result)
        {
            this.SeccionesAD.Clear();
            foreach (var product in result)
            {
                SeccionesAD.Add(new SeccionesRequisionesInvItemViewModel
                {
                    CodSeccion = product.CodSeccion,
                    SEC_NOMBRE = product.SEC_NOMBRE

                });
            }
        }
        /// <summary>
        /// Returns a new Command on each read. Removing an item that is not in the list leaves the
        /// list unchanged.
        /// </summary>
        public Command<AprobacionADItemViewModel> RemoveCommand
        {
            get
            {
                return new Command<AprobacionADItemViewModel>((product) =>
                {
                    SolicitudAprobAD.Remove(product);


                });
            }
        }

        /// <summary>
        /// Row view models set this through MainViewModel to show the overlay while their post
        /// runs.
        /// </summary>
        public bool IsVisibleLoading
        {
            get
            {
                return _isVisibleLoading;
            }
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
        }

        /// <summary>
        /// True from the moment LoadSolicitudes clears the list until the response has been
        /// handled.
        /// </summary>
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
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }
        public bool IsvisibleMsjinfo
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsvisibleMsjinfo)));

                    }
                }
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Date mode and description mode exclude each other, because each command turns the other
        /// flag off first. Neither command reloads; the user then runs the matching filter command.
        /// </summary>
        public ICommand MostrarFiltroFechaCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltro);
            }
        }
        private void MostrarFiltro()
        {
            IsvisibleDescrip = false;
            IsvisibleFechas = true;
        }

        public ICommand MostrarFiltroDescCommand
        {
            get
            {
                return new RelayCommand(MostrarFiltroDesc);
            }
        }
        private void MostrarFiltroDesc()
        {
            IsvisibleFechas = false;
            IsvisibleDescrip = true;
        }

        public ICommand FiltroDesCommand
        {
            get
            {
                return new RelayCommand(filtrodes);
            }
        }

        /// <summary>
        /// Does nothing when no section is chosen; a null Filter is sent as an empty description.
        /// </summary>
        private void filtrodes()
        {
            if (SelectedSecciones != null)
            {
                LoadSolicitudes(SelectedSecciones.CodSeccion, "", "", (Filter ?? string.Empty).Trim(), "Des");
            }
        }

        public ICommand FiltroFechaCommand
        {
            get
            {
                return new RelayCommand(filtroFech);
            }
        }

        /// <summary>
        /// Sends the current FechaIni and FechaFin as they stand; if they were never set, both are
        /// DateTime.MinValue.
        /// </summary>
        private void filtroFech()
        {
            if (SelectedSecciones != null)
            {
                LoadSolicitudes(SelectedSecciones.CodSeccion, FechaIni.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), FechaFin.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "", "FEC");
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
        /// Reloads only in date mode, or in description mode with a non-empty Filter, and only with
        /// a section chosen; in section-only mode no request is sent. LoadSolicitudes is async void
        /// and not awaited, so IsRefreshing turns false again as soon as the request has started.
        /// </summary>
        public void Refresh()
        {
            IsRefreshing = true;
            if (IsvisibleFechas && SelectedSecciones != null)
            {
                LoadSolicitudes(SelectedSecciones.CodSeccion, FechaIni.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), FechaFin.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "", "FEC");
            }

            // When the modes are set through the Mostrar commands, at most one of these two
            // branches runs.
            if (IsvisibleDescrip && !string.IsNullOrEmpty(Filter) && SelectedSecciones != null)
            {
                LoadSolicitudes(SelectedSecciones.CodSeccion, "", "", Filter.Trim(), "Des");
            }
            IsRefreshing = false;
        }
        #endregion
    }
}
