/*
 * Runs the screen for reporting an internet fault in a student room. The user picks a building,
 * then a dormitory, then a wing, then a room; each choice clears the lists below it and fetches
 * the next level from the web API. TakePicture stores one camera photo in the shared `file` field
 * and shows it as a preview, and DeletePicture discards it. The send command checks the
 * selections, the comment and the photo in a fixed order, then posts them with the stored user's
 * identity and returns to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using DaldaZa.Classes;
using DaldaZa.Data;
using DaldaZa.Models;
using DaldaZa.Services;

namespace DaldaZa.ViewModels
{
    public class ReportarFallasInternetViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private DialogService dialogService;
        NavigationService navigationService;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// These four lists feed the cascading pickers; each is filled only after its parent level
        /// has been selected.
        /// </summary>
        public ObservableCollection<EdificiosEstudiantesItemViewModel> EdificiosList { get; set; }
        public ObservableCollection<DormitoriosEstudiantesItemViewModel> DormitoriosList { get; set; }
        public ObservableCollection<AlasdormitoriosEstudiantesItemViewModel> AlasdormitoriosList { get; set; }
        public ObservableCollection<CuartosAlasEstudiantesItemViewModel> CuartosList { get; set; }

        
        
        /// <summary>
        /// Backing fields for the four selection properties; the setters compare by reference, so
        /// choosing the same object again does nothing.
        /// </summary>
        EdificiosEstudiantes edif;
        DormitoriosEstudiantes dorm;
        AlasdormitoriosEstudiantes alas;
        CuartosAlasEstudiantes cuart;
        

        /// <summary>
        /// A new non-null building clears the dormitory, wing and room lists before its dormitories
        /// are fetched, so entries from the previous building cannot stay visible. Setting null
        /// only raises the notification and leaves the lists as they are.
        /// </summary>
        public EdificiosEstudiantes SelectedEdificios
        {
            get
            {
                return this.edif;
            }

            set
            {
                if (this.edif != value)
                {
                    this.edif = value;
                    OnPropertyChanged("SelectedEdificios");
                    if (this.edif != null)
                    {
                        DormitoriosList.Clear();
                        AlasdormitoriosList.Clear();
                        CuartosList.Clear();
                        LoadDatosDormitorios(this.edif.CodigoEdificio);
                    }
                }
            }
        }
        /// <summary>
        /// A new non-null dormitory clears the wing and room lists, then loads its wings using the
        /// dormitory's CodigoDorm.
        /// </summary>
        public DormitoriosEstudiantes SelectedDormitorios
        {
            get
            {
                return this.dorm;
            }

            set
            {
                if (this.dorm != value)
                {
                    this.dorm = value;
                    OnPropertyChanged("SelectedDormitorios");
                    if (this.dorm != null)
                    {
                        AlasdormitoriosList.Clear();
                        CuartosList.Clear();
                        LoadDatosAlasDormitorios(this.dorm.CodigoDorm.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// This setter does not clear CuartosList itself. ReloadCuartosAlasdormitorios clears it
        /// when a response arrives, so after a failed fetch the previous rooms remain. The setter
        /// reads SelectedEdificios and SelectedDormitorios, so a building and a dormitory must
        /// already be selected. The room query uses CodDormitorio, while the wing query uses
        /// CodigoDorm.
        /// </summary>
        public AlasdormitoriosEstudiantes SelectedAlas
        {
            get
            {
                return this.alas;
            }

            set
            {
                if (this.alas != value)
                {
                    this.alas = value;
                    OnPropertyChanged("SelectedAlas");
                    if (alas != null)
                    {
                        LoadDatosCuartosAlasDormitorios(SelectedEdificios.CodigoEdificio, SelectedDormitorios.CodDormitorio.ToString(), SelectedAlas.CodAla);
                    }
                }
            }
        }
        /// <summary>
        /// The room is the last level, so selecting one only records it for SugerenciaError.
        /// </summary>
        public CuartosAlasEstudiantes SelectedCuartos
        {
            get
            {
                return this.cuart;
            }

            set
            {
                if (this.cuart != value)
                {
                    this.cuart = value;
                    OnPropertyChanged("SelectedCuartos");
                }
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave it null. The selection setters pass explicit names; the
        /// other properties raise PropertyChanged directly with nameof.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private ImageSource imageSource;

        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                if (imageSource != value)
                {
                    imageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageSource)));
                }
            }
        }
        /// <summary>
        /// Starts true, so the add-photo control shows before any capture. TakePicture and
        /// DeletePicture always set it to the opposite of IsVisibleFoto.
        /// </summary>
        private bool _isVisibleAñadir = true;
        public bool IsVisibleAñadir
        {
            get { return _isVisibleAñadir; }
            set
            {
                if (_isVisibleAñadir != value)
                {
                    _isVisibleAñadir = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleAñadir)));
                }
            }
        }

        /// <summary>
        /// OtraPicture is set together with IsVisibleFoto, true after a capture and false after a
        /// delete.
        /// </summary>
        private bool otraPicture;
        public bool OtraPicture
        {
            get { return otraPicture; }
            set
            {
                if (otraPicture != value)
                {
                    otraPicture = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OtraPicture)));
                }
            }
        }
        private bool _isVisibleFoto;
        public bool IsVisibleFoto
        {
            get { return _isVisibleFoto; }
            set
            {
                if (_isVisibleFoto != value)
                {
                    _isVisibleFoto = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisibleFoto)));
                }
            }
        }

        /// <summary>
        /// Holds the current photo. TakePicture sets it, and DeletePicture or a send attempt that
        /// reaches the photo check clears it. Only its null state tells SugerenciaError whether a
        /// photo was taken.
        /// </summary>
        Plugin.Media.Abstractions.MediaFile file;
        /// <summary>
        /// The collections are created before LoadDatosEdificios runs, because its reload writes
        /// into EdificiosList. The load is async void, so the constructor returns before any
        /// buildings arrive.
        /// </summary>
        public ReportarFallasInternetViewModel()
        {
            navigationService = new NavigationService();
            apiService = new ApiService();
            dialogService = new DialogService();
            EdificiosList = new ObservableCollection<EdificiosEstudiantesItemViewModel>();
            DormitoriosList = new ObservableCollection<DormitoriosEstudiantesItemViewModel>();
            AlasdormitoriosList = new ObservableCollection<AlasdormitoriosEstudiantesItemViewModel>();
            CuartosList = new ObservableCollection<CuartosAlasEstudiantesItemViewModel>();

            LoadDatosEdificios();
        }
        /// <summary>
        /// A plain auto-property with no change notification, so only the view writes it. A null or
        /// empty value blocks sending.
        /// </summary>
        public string TxtComentarios { get; set; }
        /// <summary>
        /// True from the start of SugerenciaError until it exits by any path; each return in that
        /// method resets it.
        /// </summary>
        private bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
                }
            }
        }

        /// <summary>
        /// Every loader here follows the same steps. It checks connectivity, reads the first stored
        /// user and parameter rows, requests the resource under "/api" at param.URLBase with the
        /// user's token type and token, and casts Result to a list for the matching Reload method.
        /// On a failed response it returns without a message, leaving the list as it was.
        /// </summary>
        private async void LoadDatosEdificios()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            // FirstOrDefault returns null on an empty table, and the property reads in the request
            // below would then throw a NullReferenceException.
            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string resourcesedi = string.Format("/FallaInternetDormitorios/GetSP_EdificiosEstudiantes");

            var responseEdificios = await this.apiService.Get<EdificiosEstudiantes>(
                param.URLBase,
                "/api",
                resourcesedi,
                userASP.TokenType,
                userASP.AccessToken);

            if (!responseEdificios.IsSuccess)
            {
                return;
            }

            ReloadEdificios((List<EdificiosEstudiantes>)responseEdificios.Result);
        }
        /// <summary>
        /// Called from the SelectedEdificios setter with the building's CodigoEdificio.
        /// </summary>
        private async void LoadDatosDormitorios(string CodigoEdificio)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // With a building code of "B1", the resource becomes
            // "/FallaInternetDormitorios/GetSP_DormitoriosEstudiantes?CodigoEdificio=B1".
            string resourcesedi = string.Format("/FallaInternetDormitorios/GetSP_DormitoriosEstudiantes?" +
                                                "CodigoEdificio={0}",
                                                CodigoEdificio);

            var responseEdificios = await this.apiService.Get<DormitoriosEstudiantes>(
                param.URLBase,
                "/api",
                resourcesedi,
                userASP.TokenType,
                userASP.AccessToken);

            if (!responseEdificios.IsSuccess)
            {
                return;
            }

            Reloaddormitorios((List<DormitoriosEstudiantes>)responseEdificios.Result);
        }

        /// <summary>
        /// Called from the SelectedDormitorios setter with CodigoDorm converted to a string.
        /// </summary>
        private async void LoadDatosAlasDormitorios(string codigoDorm)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            string resourcesedi = string.Format("/FallaInternetDormitorios/GetSP_AlasdormitoriosEstudiantes?" +
                                                "codigoDorm={0}",
                                                codigoDorm);

            var responseEdificios = await this.apiService.Get<AlasdormitoriosEstudiantes>(
                param.URLBase,
                "/api",
                resourcesedi,
                userASP.TokenType,
                userASP.AccessToken);

            if (!responseEdificios.IsSuccess)
            {
                return;
            }

            ReloadAlasdormitorios((List<AlasdormitoriosEstudiantes>)responseEdificios.Result);
        }

        /// <summary>
        /// Rooms need all three keys. The values are inserted into the query without encoding.
        /// </summary>
        private async void LoadDatosCuartosAlasDormitorios(string CodedificioDormitorio, string codigoDorm, string CodAla)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // With "B1", "3" and "A", the query ends
            // "?CodedificioDormitorio=B1&codigoDorm=3&CodAla=A".
            string resourcesedi = string.Format("/FallaInternetDormitorios/GetSP_CuartosAlasEstudiantes?" +
                                                "CodedificioDormitorio={0}&" +
                                                "codigoDorm={1}&" +
                                                "CodAla={2}",
                                                CodedificioDormitorio,
                                                codigoDorm,
                                                CodAla);

            var responseEdificios = await this.apiService.Get<CuartosAlasEstudiantes>(
                param.URLBase,
                "/api",
                resourcesedi,
                userASP.TokenType,
                userASP.AccessToken);

            if (!responseEdificios.IsSuccess)
            {
                return;
            }

            ReloadCuartosAlasdormitorios((List<CuartosAlasEstudiantes>)responseEdificios.Result);
        }

        /// <summary>
        /// Each Reload method clears its list before adding, so a response replaces the old
        /// entries, and an empty response leaves the list empty. Only the fields the pickers and
        /// the send payload use are copied into the item view models.
        /// </summary>
        private void ReloadCuartosAlasdormitorios(List<CuartosAlasEstudiantes> param1)
        {
            this.CuartosList.Clear();
            foreach (var cuart in param1)
            {
                this.CuartosList.Add(new CuartosAlasEstudiantesItemViewModel
                {
                    CodCuarto = cuart.CodCuarto,
                    Cuarto = cuart.Cuarto,
                });
            }
        }

        private void ReloadAlasdormitorios(List<AlasdormitoriosEstudiantes> param1)
        {
            this.AlasdormitoriosList.Clear();
            foreach (var alasdormitorios in param1)
            {
                this.AlasdormitoriosList.Add(new AlasdormitoriosEstudiantesItemViewModel
                {
                    CodAla = alasdormitorios.CodAla,
                    Codigo = alasdormitorios.Codigo,
                    CodigoDorm = alasdormitorios.CodigoDorm,
                    Nombre = alasdormitorios.Nombre,
                });
            }
        }

        private void Reloaddormitorios(List<DormitoriosEstudiantes> result)
        {
            this.DormitoriosList.Clear();
            foreach (var dormitorios in result)
            {
                this.DormitoriosList.Add(new DormitoriosEstudiantesItemViewModel
                {
                    CodDormitorio = dormitorios.CodDormitorio,
                    CodigoDorm = dormitorios.CodigoDorm,
                    EdificioDormitorio = dormitorios.EdificioDormitorio,
                    Estado = dormitorios.Estado,
                    Nombre = dormitorios.Nombre,
                });
            }
        }

        private void ReloadEdificios(List<EdificiosEstudiantes> result)
        {
            this.EdificiosList.Clear();
            foreach (var edificios in result)
            {
                this.EdificiosList.Add(new EdificiosEstudiantesItemViewModel
                {
                    CodigoEdificio = edificios.CodigoEdificio,
                    NombreEdificios = edificios.NombreEdificios,
                    CodigoTipoEdificio = edificios.CodigoTipoEdificio,
                });
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand with no CanExecute predicate, so the command is
        /// always enabled. The same holds for the other two commands.
        /// </summary>
        public ICommand TakePictureCommand
        {
            get
            {
                return new RelayCommand(TakePicture);

            }

        }

        /// <summary>
        /// Initialize must complete before the availability flags are read. The capture saves a
        /// copy to the album in the "Emp" directory, using the rear camera at medium size and
        /// quality 92.
        /// </summary>
        private async void TakePicture()
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await dialogService.ShowMessage("No camera", " :( No camera avaliable");
                return;
            }
            MediaFile filePick = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                Directory = "Emp",
                DefaultCamera = CameraDevice.Rear,
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 92
            });

            // The field is replaced even when no photo comes back. In that case file becomes null,
            // while the preview and the three flags keep their earlier values.
            file = filePick;
            if (file != null)
            {
                // The lambda reads the field `file` each time the image loads, not the local
                // filePick, so the preview follows whatever the field holds at that moment.
                ImageSource = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();

                    return stream;

                });
                // These three flags show the preview, hide the add button and show the controls
                // for another or deleted picture.
                IsVisibleFoto = true;
                IsVisibleAñadir = false;
                OtraPicture = true;
            }
        }

        public ICommand DeletePictureCommand
        {
            get
            {
                return new RelayCommand(DeletePicture);

            }

        }

        /// <summary>
        /// Resets the flags and forgets the photo. ImageSource keeps its value, but IsVisibleFoto
        /// being false hides it.
        /// </summary>
        private void DeletePicture()
        {
            IsVisibleFoto = false;
            IsVisibleAñadir = true;
            OtraPicture = false;
            file = null;
        }

        public ICommand EnviarSolicitudCommand
        {
            get
            {
                return new RelayCommand(EnviarSolicitud);

            }

        }

        /// <summary>
        /// SugerenciaError is async void and is not awaited, so the command returns before
        /// validation or posting finishes.
        /// </summary>
        private void EnviarSolicitud()
        {
            SugerenciaError();
        }

        /// <summary>
        /// Holds the bytes of the last photo read for sending. It is assigned only when a photo
        /// exists and keeps its value after the request.
        /// </summary>
        byte[] imageArray;
        /// <summary>
        /// The checks run in a fixed order: connectivity, building, dormitory, wing, room, comment,
        /// then photo. The first one that fails shows its message and stops. A posted request
        /// always ends with a message and a navigation back, whether the server accepted it or not.
        /// </summary>
        private async void SugerenciaError()
        {
            this.IsRunning = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                this.IsRunning = false;
                return; 
            }

            // These are read before validation, so an empty user or parameter table only causes a
            // failure later, when the payload and request use them.
            var userASP = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            if(SelectedEdificios == null)
            {
                await dialogService.ShowMessage("Error", "Debe seleccionar un edificio.");

                this.IsRunning = false;
                return;
            }
            if (SelectedDormitorios == null)
            {
                await dialogService.ShowMessage("Error", "Debe seleccionar un dormitorio.");

                this.IsRunning = false;
                return;
            }
            if (SelectedAlas == null)
            {
                await dialogService.ShowMessage("Error", "Debe seleccionar un ala.");

                this.IsRunning = false;
                return;
            }
            if (SelectedCuartos == null)
            {
                await dialogService.ShowMessage("Error", "Debe seleccionar un cuarto.");

                this.IsRunning = false;
                return;
            }
            if (string.IsNullOrEmpty(TxtComentarios))
            {
                await dialogService.ShowMessage("Error", "Debes ingresar una observación");
                this.IsRunning = false;
                return;
            }

            // The photo is read into memory, disposed and forgotten before the request, so another
            // send asks for a new capture. The preview stream factory would fail if it ran now.
            if (file != null)
            {
                this.imageArray = FilesHelper.ReadFully(this.file.GetStream());
                file.Dispose();
                file = null;
            }
            else
            {
                await dialogService.ShowMessage("Notificación", "Toma una captura de tu problema.");
                this.IsRunning = false;
                return;
            }

            // The payload carries display names rather than codes for the location, plus the
            // user's employee code as text, the username, the display name and the photo bytes.
            SolReporteFallainternet sregistro = new SolReporteFallainternet
            {
                i_edificio = SelectedEdificios.NombreEdificios,
                i_dormitorio = SelectedDormitorios.Nombre,
                i_ala = SelectedAlas.Nombre,
                i_cuarto = SelectedCuartos.Cuarto,
                i_txtComentario = TxtComentarios,


                i_codigo = userASP.CodigoEmpleado.ToString(),
                i_username = userASP.UserName,
                i_nombre = userASP.DisplayName,
                ImageArray = this.imageArray
            };

            // Formatting an interpolated string that has no placeholders leaves the literal
            // resource path unchanged.
            string postdata = string.Format($@"/FallaInternetDormitorios/PostSP_SolicitudFallaInternet");

            // PostSinList sends sregistro as the body to the same base URL and "/api" prefix as
            // the loaders, with the stored token.
            var postsoli = await this.apiService.PostSinList<SolReporteFallainternet>(
                param.URLBase,
                "/api",
                postdata,
                userASP.TokenType,
                userASP.AccessToken, sregistro);

            // On failure the page is still left. The photo was already cleared above, so a new
            // report needs a new capture.
            if (!postsoli.IsSuccess)
            {
                await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");

                this.IsRunning = false;
                await this.navigationService.Back();

                return;
            }

            await dialogService.ShowMessage("Notificación", string.Format($@"El personal encargado ha recibido su solicitud, pronto se le atenderá "));
            
            this.IsRunning = false;
            await this.navigationService.Back();
            return;
        }
    }
}
