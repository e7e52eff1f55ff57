/*
 * Drives a form for reporting a problem with equipment in a classroom. Construction starts a fetch
 * of the building list, and choosing a building fetches that building's rooms. Taking a photo
 * shows it through ImageSource and swaps three visibility flags, and deleting it swaps them back.
 * Sending checks the building, room, comment and photo in that order, reads the photo into bytes
 * once, posts the request with the stored user's token, then navigates back. Every API call takes
 * its base URL and credentials from the first user and parameter rows in the local SQLite store.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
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
    /// <summary>
    /// Setters compare before raising PropertyChanged, so assigning the current value notifies
    /// nothing. Some raise the event directly and others go through OnPropertyChanged.
    /// </summary>
    public class ReportarEquipoSalonesViewModel : INotifyPropertyChanged
    {
        #region Atributos  
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private ImageSource imageSource;
        private MediaFile file;
        private NavigationService navigationService;
        /// <summary>
        /// True only while a captured photo is held; TakePicture sets it and DeletePicture clears
        /// it.
        /// </summary>
        private bool otraPicture = false;
        /// <summary>
        /// The add control starts visible and the photo view hidden; TakePicture and DeletePicture
        /// swap these two flags.
        /// </summary>
        private bool _isVisibleAñadir = true;
        private bool _isVisibleFoto = false;
        private Edificios edif;
        private Salones salon;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Prop

        /// <summary>
        /// Raises no change notification. Sending rejects only null or empty text, so a comment
        /// made only of spaces passes.
        /// </summary>
        public string TxtComentarios { get; set; }

        public ObservableCollection<EdificiosItemViewModel> EdificiosList { get; set; }
        public ObservableCollection<SalonesItemViewModel> SalonesList { get; set; }


        public ImageSource ImageSource
        {
            get => imageSource;
            set
            {
                if (imageSource != value)
                {
                    imageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageSource)));
                }
            }
        }

        public bool IsVisibleAñadir
        {
            get
            {
                return _isVisibleAñadir;
            }
            set
            {
                if (_isVisibleAñadir != value)
                {
                    _isVisibleAñadir = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsVisibleAñadir"));
                    }
                }
            }
        }
        public bool OtraPicture
        {
            get
            {
                return otraPicture;
            }
            set
            {
                if (otraPicture != value)
                {
                    otraPicture = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("OtraPicture"));
                    }
                }
            }
        }
        public bool IsVisibleFoto
        {
            get
            {
                return _isVisibleFoto;
            }
            set
            {
                if (_isVisibleFoto != value)
                {
                    _isVisibleFoto = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsVisibleFoto"));
                    }
                }
            }
        }
        /// <summary>
        /// Copies the handler to a local first, so a subscriber leaving between the null check and
        /// the call cannot make the call fail. Callers here pass the name explicitly rather than
        /// relying on CallerMemberName.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public Edificios SelectedEdificios
        {
            get => edif;
            // A different, non-null building triggers a room fetch. Choosing the same building
            // again fetches nothing, and setting null leaves SalonesList and SelectedSalones as
            // they were.
            set
            {
                if (edif != value)
                {
                    edif = value;
                    OnPropertyChanged("SelectedEdificios");

                    if (edif != null)
                    {
                        LoadSalones(edif.CodigoEdificio);
                    }
                }
            }
        }

        public Salones SelectedSalones
        {
            get => salon;
            set
            {
                if (salon != value)
                {
                    salon = value;
                    OnPropertyChanged("SelectedSalones");
                }
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The collections must exist before LoadDatos runs, since ReloadEdificios fills
        /// EdificiosList. LoadDatos is async void, so the constructor returns before the buildings
        /// arrive, and the list fills later through collection notifications.
        /// </summary>
        public ReportarEquipoSalonesViewModel()
        {
            navigationService = new NavigationService();
            apiService = new ApiService();
            dialogService = new DialogService();
            dataService = new DataService();
            EdificiosList = new ObservableCollection<EdificiosItemViewModel>();
            SalonesList = new ObservableCollection<SalonesItemViewModel>();
            LoadDatos();
        }
        #endregion

        #region Metodos
        private async void LoadDatos()
        {
            // When offline, a message is shown and the building list stays empty.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var mainUser = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var mainParam = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var cadena = string.Format("/SolicitudesServicio/Get_SP_ListaEdificios");

            // On success, Result is cast to List<Edificios>. On failure the method returns without
            // telling the user.
            var responseT = await apiService.Get<Edificios>(mainParam.URLBase, "/api", cadena, mainUser.TokenType, mainUser.AccessToken);

            if (!responseT.IsSuccess)
            {
                return;
            }
            ReloadEdificios((List<Edificios>)responseT.Result);
        }

        /// <summary>
        /// Same flow as LoadDatos, with the building code added as a query value; code A1 gives
        /// /SolicitudesServicio/Get_SP_ListaSalones?CodigoEdificio=A1.
        /// </summary>
        private async void LoadSalones(string codigoEdificio)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                return;
            }

            var mainUser = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var mainParam = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            var cadena = string.Format("/SolicitudesServicio/Get_SP_ListaSalones?CodigoEdificio={0}", codigoEdificio);

            var responseT = await apiService.Get<Salones>(mainParam.URLBase, "/api", cadena, mainUser.TokenType, mainUser.AccessToken);

            if (!responseT.IsSuccess)
            {
                return;
            }

            ReloadSalones((List<Salones>)responseT.Result);
        }
        private void ReloadEdificios(List<Edificios> result)
        {
            // Clearing first means a new building's rooms replace the previous ones instead of
            // being appended.
            EdificiosList.Clear();
            foreach (var data in result)
            {
                EdificiosList.Add(new EdificiosItemViewModel
                {
                    CodigoEdificio = data.CodigoEdificio,
                    NombreEdificio = data.NombreEdificio,
                });
            }

        }

        private void ReloadSalones(List<Salones> result)
        {
            SalonesList.Clear();
            foreach (var data in result)
            {
                SalonesList.Add(new SalonesItemViewModel
                {
                    CodigoSalon = data.CodigoSalon,
                    Nombresalon = data.Nombresalon,
                });
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand around TakePicture.
        /// </summary>
        public ICommand TakePictureCommand
        {
            get
            {
                return new RelayCommand(TakePicture);
            }
        }

        private async void TakePicture()
        {
            // Initialize must finish before the camera availability flags are read.
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await dialogService.ShowMessage("No camera", " :( No camera avaliable");
                return;
            }

            // Takes a medium-size photo with the front camera at quality 92, saved to the album
            // under the Est directory. The overlay is a layout with the frame image centred over
            // the preview.
            file = await CrossMedia.Current.TakePhotoAsync(
                new StoreCameraMediaOptions
                {
                    SaveToAlbum = true,
                    Directory = "Est",
                    DefaultCamera = CameraDevice.Front,
                    PhotoSize = PhotoSize.Medium,
                    CompressionQuality = 92,
                    OverlayViewProvider = () =>
                    {
                        var layout = new RelativeLayout();
                        var image = new Image { Source = "frame" };
                        Func<RelativeLayout, double> ImageHeight = p =>
                        {
                            return image.Measure(layout.Width, layout.Height).Request.Height;
                        };
                        Func<RelativeLayout, double> ImageWidth = p =>
                        {
                            return image.Measure(layout.Width, layout.Height).Request.Width;
                        };
                        layout.Children.Add(image,
                            Constraint.RelativeToParent(parent =>
                            {
                                // Centres horizontally: with a parent 400 wide and an image 200
                                // wide, x = 200 - 100 = 100.
                                return parent.Width / 2 - ImageWidth(parent) / 2;
                            }),
                            Constraint.RelativeToParent(parent =>
                            {
                                return parent.Height / 2 - ImageHeight(parent) / 2;
                            })
                            );

                        return layout;
                    }


                }
            );

            // A cancelled capture gives null, which leaves the previous photo and flags unchanged.
            if (file != null)
            {
                // The lambda reads the file field each time the image loads, not when ImageSource
                // is assigned.
                ImageSource = ImageSource.FromStream(
                    () =>
                    {
                        return file.GetStream();
                    });
                // Clearing the cached bytes makes the next send read this new photo instead of
                // reusing the bytes of an earlier one.
                imageArray = null;
                IsVisibleFoto = true;
                IsVisibleAñadir = false;
                OtraPicture = true;
            }
        }
        private bool isRunning;
        /// <summary>
        /// Set true for the whole send and reset to false on every exit path of SugerenciaError.
        /// </summary>
        public bool IsRunning
        {
            get => isRunning;
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
                }
            }
        }

        /// <summary>
        /// Holds the photo's bytes once read during a send. TakePicture clears it.
        /// </summary>
        private byte[] imageArray;

        public ICommand DeletePictureCommand
        {
            get
            {
                return new RelayCommand(DeletePicture);
            }
        }

        /// <summary>
        /// With file cleared, a send stops at the photo check and asks for a new capture.
        /// imageArray stays as it is until the next TakePicture clears it.
        /// </summary>
        private void DeletePicture()
        {
            IsVisibleFoto = false;
            IsVisibleAñadir = true;
            OtraPicture = false;
            file = null;

        }
        #endregion

        #region Enviar-Servicios
        public ICommand EnviarSolicitudCommand
        {
            get
            {
                return new RelayCommand(EnviarSolicitud);
            }
        }
        /// <summary>
        /// SugerenciaError is async void, so the command returns before the send finishes.
        /// </summary>
        private void EnviarSolicitud()
        {

            SugerenciaError();
        }

        private async void SugerenciaError()
        {
            // Set before any check, so the busy indicator covers the validation messages as well
            // as the post.
            IsRunning = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Check you internet connection.");
                IsRunning = false;
                return;
            }
            var mainUser = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var mainParam = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Checks run in order: connection, building, room, comment, photo. Only the first
            // failing check shows its message.
            if (SelectedEdificios == null)
            {
                await dialogService.ShowMessage("Error", "Debe seleccionar un edificio.");
                IsRunning = false;
                return;
            }
            if(SelectedSalones == null)
            {
                await dialogService.ShowMessage("Error", "Debe seleccionar un salon.");
                IsRunning = false;
                return;
            }
            if (string.IsNullOrEmpty(TxtComentarios))
            {
                await dialogService.ShowMessage("Error", "Debes ingresar una observación");
                IsRunning = false;
                return;
            }
            if (file != null)
            {
                // Bytes are read only when none are cached, so a retry after a failed post reuses
                // them instead of opening the disposed file.
                if (imageArray == null)
                {
                    imageArray = FilesHelper.ReadFully(file.GetStream());
                    // After disposing, later submissions reuse the bytes already read from this
                    // file.
                    file.Dispose();
                }
            }
            else
            {
                await dialogService.ShowMessage("Notificación", "Toma una captura de tu problema.");
                IsRunning = false;
                return;
            }

            
                // Only the room code identifies the place; the selected building is not sent.
                var solicitudEne = new SolicitudEdificios
                {
                    codigoSolicitante = mainUser.CodigoEmpleado.ToString(),
                    ImageArray = imageArray,
                    i_descripcion = TxtComentarios.ToString(),
                    i_usrname = mainUser.UserName,
                    i_codigoSalon = SelectedSalones.CodigoSalon.ToString()
                };

                var cadena = string.Format("/SolicitudesServicio/PostSP_SolicitudServicioEdificios");

                var responseNPost = await apiService.PostSinList(mainParam.URLBase, "/api", cadena, mainUser.TokenType, mainUser.AccessToken, solicitudEne);

                // On failure the cached bytes and the form stay as they are, so the user can send
                // again.
                if (!responseNPost.IsSuccess)
                {
                    await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");
                    IsRunning = false;
                    return;
                }


                // The success dialog is awaited, so navigation back happens only after the user
                // dismisses it.
                await dialogService.ShowMessage("Notificación", string.Format("El personal encargado ha recibido su solicitud, pronto se le atenderá "));
                IsRunning = false;
                await navigationService.Back();

           
        }

       
        #endregion 
    }
}
