/*
 * Backs a form that sends an information request for a chosen request type, section, year and
 * month range. The constructor starts two unawaited loads that fill TipSolicitudes and SeccionesER
 * from the API, using the first stored user and parameter rows. SolinfCommand runs Solinf, which
 * checks the selections and the month order, then posts a SolicitudesInfo with Opcion "ER". On
 * success it shows a notice and navigates back. IsEnabled and IsIndicator are flipped around the
 * post so the view can block repeat taps and show progress.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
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
    public class SolicitudERViewModel : INotifyPropertyChanged
    {
        #region Atributos
        private DataService dataService;
        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;
        #endregion

        #region Propiedades
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Request types from GetSP_DescSolicitudes; the one the user picks is bound to
        /// SelectedOpcTipoSoli.
        /// </summary>
        public ObservableCollection<SolicitudERItemViewModel> TipSolicitudes { get; set; }
        /// <summary>
        /// Sections for the ER option; the one the user picks is bound to SelectedSeccionesER.
        /// </summary>
        public ObservableCollection<SeccionesRequisionesInvItemViewModel> SeccionesER { get; set; }
        /// <summary>
        /// These are plain properties without change notification; they are written from outside
        /// and read by Solinf only when sending.
        /// </summary>
        public string TxtComentario { get; set; }
        public string anio { get; set; }
        /// <summary>
        /// Month values where -1 means none chosen; Solinf adds 1 before sending, so 0 is sent as
        /// "1" and an unset -1 as "0".
        /// </summary>
        public int mesIni { get; set; }
        public int mesFin { get; set; }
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
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsIndicator)));
                    }
                }
            }
        }

        private bool isEnabled = true;
        /// <summary>
        /// Set false while the post runs and restored on each exit after that point, so a bound
        /// control can be disabled during the send.
        /// </summary>
        public bool IsEnabled
        {
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
            get
            {
                return isEnabled;
            }
        }


        #endregion Propiedades

        #region Propiedades
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool isVisibleER = true;
        /// <summary>
        /// The field starts true but the constructor sets it false; only picking a type with
        /// Id_Solicitud "01" turns it back on, and nothing in this class turns it off again.
        /// </summary>
        public bool IsVisibleER
        {
            set
            {
                if (isVisibleER != value)
                {
                    isVisibleER = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleER)));
                }
            }
            get
            {
                return isVisibleER;
            }
        }
        private SolicitudInfo selectedTipoSoli;

        public SolicitudInfo SelectedOpcTipoSoli
        {
            get { return this.selectedTipoSoli; }

            set
            {
                if (this.selectedTipoSoli != value)
                {
                    this.selectedTipoSoli = value;

                    OnPropertyChanged(nameof(SelectedOpcTipoSoli));
                    if (selectedTipoSoli != null)
                    {

                        if (selectedTipoSoli.Id_Solicitud == "01")
                        {
                            IsVisibleER = true;
                        }
                    }

                }
            }
        }


        private SeccionReqInv seccionesEr;

        /// <summary>
        /// Only stored and announced here; Solinf sends its CodSeccion as i_seccion.
        /// </summary>
        public SeccionReqInv SelectedSeccionesER
        {
            get { return this.seccionesEr; }

            set
            {
                if (this.seccionesEr != value)
                {
                    this.seccionesEr = value;

                    OnPropertyChanged(nameof(SelectedSeccionesER));
                }
            }
        }



        #endregion

        #region Constructores

        public SolicitudERViewModel()
        {

            IsVisibleER = false;
            // -1 marks that no month has been picked; Solinf shows how that value is sent.
            mesFin = -1;
            mesIni = -1;
            dataService = new DataService();
            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            TipSolicitudes = new ObservableCollection<SolicitudERItemViewModel>();
            SeccionesER = new ObservableCollection<SeccionesRequisionesInvItemViewModel>();
            // Neither load is awaited and they run independently; either one can fail with its own
            // dialog while the other still fills its list.
            LoadTipoSolicitud();
            LoadSecciones();

        }

        private async void LoadSecciones()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }


            var Usuario = DataSQLite.Instancia.GetAllUser().Any() ?
                DataSQLite.Instancia.GetAllUser().First() : null;
            var Parametro = DataSQLite.Instancia.GetAllParam().Any() ?
                            DataSQLite.Instancia.GetAllParam().First() : null;


            #region GetSP_SeccionesRequisionesInv

            // Same endpoint as the sections load in RequiInvRRHHViewmodel, but with i_opcion=ER
            // instead of RRH.
            var url = $"/EmpleadosC/QuavaNor/GetSP_SeccionesRequisionesInv?i_usuario={(Usuario).UserName}&i_opcion=ER";

            var response = await apiService.Get<SeccionReqInv>(
                Parametro.URLBase, "/api", url, Usuario.TokenType, Usuario.AccessToken);


            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            var Res1 = ((List<SeccionReqInv>)response.Result);
            ReloadSecciones(Res1);

            #endregion GetSP_SeccionesRequisionesInv

        }


        private void ReloadSecciones(List<SeccionReqInv> result)
        {
            // Rebuilds the list in reply order and drops the earlier items.
            this.SeccionesER.Clear();

            foreach (var invOption in result)
            {
                this.SeccionesER.Add(new SeccionesRequisionesInvItemViewModel
                {
                    CodSeccion = invOption.CodSeccion,
                    SEC_NOMBRE = invOption.SEC_NOMBRE,

                });
            }
        }

        private async void LoadTipoSolicitud()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }


            var Usuario = DataSQLite.Instancia.GetAllUser().Any() ?
                DataSQLite.Instancia.GetAllUser().First() : null;
            var Parametro = DataSQLite.Instancia.GetAllParam().Any() ?
                            DataSQLite.Instancia.GetAllParam().First() : null;


            #region "GetSP_DescSolicitudes"

            // The opcion value sent for this form is fixed at "1".
            var url = $"/EmpleadosC/QuavaNor/GetSP_DescSolicitudes?username={(Usuario).UserName}&opcion={"1"}";

            var response = await apiService.Get<SolicitudInfo>(
                            Parametro.URLBase, "/api", url, Usuario.TokenType, Usuario.AccessToken);


            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }

            var Res1 = ((List<SolicitudInfo>)response.Result);
            ReloadTiposSolicitud(Res1);

            #endregion "GetSP_DescSolicitudes"


        }
        private void ReloadTiposSolicitud(List<SolicitudInfo> responseResult)
        {
            // Copies only Descripcion and Id_Solicitud into the new items; the list is cleared
            // first so it matches the reply.
            this.TipSolicitudes.Clear();

            foreach (var invOption in responseResult)
            {
                this.TipSolicitudes.Add(new SolicitudERItemViewModel
                {
                    Descripcion = invOption.Descripcion,
                    Id_Solicitud = invOption.Id_Solicitud,

                });
            }
        }

        #endregion
        #region Comandos

		/// <summary>
		/// A new RelayCommand wrapping Solinf is returned on each read.
		/// </summary>
		public ICommand SolinfCommand
		{
			get
			{
				return new RelayCommand(Solinf);
			}
		}

		/// <summary>
		/// Checks run in this order: connection, a chosen type, a usable type id, a chosen section;
		/// each failure shows a dialog and returns before IsEnabled is touched.
		/// </summary>
		private async void Solinf()
		{
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }


            // The user and parameter rows are read before validation, so they are fetched even
            // when a check below stops the send.
            var Usuario = DataSQLite.Instancia.GetAllUser().Any() ?
                DataSQLite.Instancia.GetAllUser().First() : null;
            var Parametro = DataSQLite.Instancia.GetAllParam().Any() ?
                            DataSQLite.Instancia.GetAllParam().First() : null;


            #region "api/PostSP_SolicitudInfAPP"

            if (SelectedOpcTipoSoli == null)
            {
                await dialogService.ShowMessage("Error", "Debes seleccionar un item");
                return;
            }
            // An id of "0", an empty id or a null id is refused even though an item was picked.
            if (SelectedOpcTipoSoli.Id_Solicitud == "0" || string.IsNullOrEmpty(SelectedOpcTipoSoli.Id_Solicitud))
            {
                await dialogService.ShowMessage("Error",
                 "La Petición no puede ser completada.");
                return;
            }
            if (SelectedSeccionesER == null)
            {
                await dialogService.ShowMessage("Error",
                 "Deve Seleccionar una secciíon.");
                return;

            }

            IsEnabled = false;
            IsIndicator = true;

            // Example: mesIni 2 and mesFin 5 become 3 and 6; parsing ToString gives back the same
            // int, so only the +1 changes the value.
            int mesini = int.Parse(mesIni.ToString()) + 1;
            int mesfin = int.Parse(mesFin.ToString()) + 1;

            // The payload is built before the month check, so a refused range discards it; the
            // year is sent exactly as held in anio.
            var json = new SolicitudesInfo
            {
                comentario = TxtComentario,
                username = Usuario.UserName,
                Opcion = "ER",
                TipoSolicitud = SelectedOpcTipoSoli.Id_Solicitud,
                i_anio = anio,
                i_MesIni = mesini.ToString(),
                i_MesFin = mesfin.ToString(),
                i_seccion = SelectedSeccionesER.CodSeccion

            };
            // Example: mesIni 5 and mesFin 2 give 6 > 3 and are refused. Equal months pass, an
            // unset start (0) never exceeds a picked end, and a picked start with an unset end (0)
            // is refused.
            if (mesini > mesfin)
            {
                IsEnabled = true;
                IsIndicator = false;
                await dialogService.ShowMessage("Error",
               "El mes inicial no puede ser mayor a mes final.");
                return;
            }

            var url = "/EmpleadosC/QuavaNor/PostSP_SolicitudInfAPP";
           // PostSinList sends the payload with the user's token type and access token; only
           // IsSuccess is checked afterwards.
           var response = await apiService.PostSinList<SolicitudesInfo>(
                Parametro.URLBase, "/api", url, Usuario.TokenType, Usuario.AccessToken, json);


            // Any failure shows a fixed message rather than the response's message and leaves the
            // form open with its values for another try.
            if (!response.IsSuccess)
            {
                IsEnabled = true;
                IsIndicator = false;
                await dialogService.ShowMessage("Error",
                    "Error inesperado al realizar la solicitud, comuníquese con soporte.");
                return;
            }
            IsEnabled = true;
            IsIndicator = false;

            // App.Master is cast to Page to show the alert; awaiting it means navigation goes back
            // only after the user dismisses it.
            await ((Page)App.Master).DisplayAlert("Notificación",
                "La solicitud se completo correctamente, favor revise su correo electronico al cual se fue enviada la información solicitada.", "Ok");
            await navigationService.Back();
            #endregion "api/PostSP_SolicitudInfAPP"
        }
        #endregion

    }
}
