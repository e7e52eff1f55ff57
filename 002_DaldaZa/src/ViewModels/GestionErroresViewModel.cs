/*
 * Backs a screen where the signed-in user either reports a problem with a picked photo or sends a
 * suggestion to support. OPCION selects the mode and drives the two visibility flags, while the
 * photo commands manage the picked MediaFile and the preview flags.
 * GuardarErrorRecomendacionCommand runs SugerenciaError, which validates the input for the current
 * mode, posts a record through ApiService and navigates back on success. The constructor forces
 * error mode and shows a connectivity advice dialog without waiting for it. IsRunning is raised
 * for the whole send and cleared before each return.
 */
using System;
using GalaSoft.MvvmLight.Command;
using DaldaZa.Services;
using System.Windows.Input;
using DaldaZa.Classes;
using DaldaZa.Models;
using DaldaZa.Data;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Plugin.Connectivity;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace DaldaZa.ViewModels
{
    /// <summary>
    /// Has no members beyond a parameterless constructor.
    /// </summary>
    public class GestionErroresItemViewModel
    {
        public GestionErroresItemViewModel ()
        {
        }
    }

    public class GestionErroresViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;

        private DataService dataService;

        private DialogService dialogService;

        private NavigationService navigationService;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// These two texts are plain auto-properties with no change notification: the view writes
        /// them through bindings and SugerenciaError reads them, but assigning them from code does
        /// not update the view.
        /// </summary>
        public string TxtErorores
        {
            get;
            set;
        }
        public string TxtRecomendacion
        {
            get;
            set;
        }

        /// <summary>
        /// The picked photo. TakePicture2 sets it, DeletePicture clears it, and the error branch of
        /// SugerenciaError will not send without it.
        /// </summary>
        ImageSource imageSource;
        MediaFile file;

        /// <summary>
        /// Starts true so that the constructor's assignment of false passes the inequality check in
        /// OPCION and sets the visibility flags; with an initial false that assignment would change
        /// nothing and both flags would stay false.
        /// </summary>
        private bool opcion = true;

        public GestionErroresViewModel()
        {
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.dataService = new DataService();
            OPCION = false;
            ProblemaConexion();
            
        }

        /// <summary>
        /// false selects error reporting and shows IsVisibleErrores; true selects suggestions and
        /// shows IsVisibleSugerencias. Whenever the mode changes, the two flags are set to opposite
        /// values, and nothing is raised when the value is unchanged.
        /// </summary>
        public bool OPCION
        {
            get => opcion;
            set
            {
                if (opcion != value)
                {
                    opcion = value;
                    if (!opcion)
                    {
                        IsVisibleErrores = true;
                        IsVisibleSugerencias = false;
                    }
                    if (opcion)
                    {
                        IsVisibleErrores = false;
                        IsVisibleSugerencias = true;
                    }
                   
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(OPCION)));
                    }
                }
            }
        }


        private bool isVisibleErrores;
        public bool IsVisibleErrores
        {
            get => isVisibleErrores;
            set
            {
                if (isVisibleErrores != value)
                {
                    isVisibleErrores = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleErrores)));
                    }
                }
            }
        }

        private bool isVisibleSugerencias;
        public bool IsVisibleSugerencias
        {
            get => isVisibleSugerencias;
            set
            {
                if (isVisibleSugerencias != value)
                {
                    isVisibleSugerencias = value;
                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleSugerencias)));
                    }
                }
            }
        }

        bool isRunning;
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


        private bool isVisibleFoto;

        public bool IsVisibleFoto
        {
            get => isVisibleFoto;
            set
            {
                if (isVisibleFoto != value)
                {
                    isVisibleFoto = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleFoto)));
                    }
                }
            }
        }
        /// <summary>
        /// Starts true so the add-photo control shows before any photo is chosen. TakePicture2 and
        /// DeletePicture toggle it opposite to IsVisibleFoto and OtraPicture.
        /// </summary>
        private bool _isVisibleAñadir = true;

        public bool IsVisibleAñadir
        {
            get => _isVisibleAñadir;
            set
            {
                if (_isVisibleAñadir != value)
                {
                    _isVisibleAñadir = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsVisibleAñadir)));
                    }
                }
            }
        }

        private bool otraPicture;

        public bool OtraPicture
        {
            get => otraPicture;
            set
            {
                if (otraPicture != value)
                {
                    otraPicture = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(OtraPicture)));
                    }
                }
            }
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand around TakePicture2.
        /// </summary>
        public ICommand TakePictureCommand2
        {
            get
            {
                return new RelayCommand(TakePicture2);
            }
        }

        /// <summary>
        /// Set only in the error branch of SugerenciaError, right before it is placed in the
        /// request.
        /// </summary>
        private byte[] imageArray;
        private async void TakePicture2()

        {
            // Initialize must complete before the availability flags below are read.
            await CrossMedia.Current.Initialize();

            // This check only warns and hides the preview; execution continues to the photo picker
            // below either way.
            if (!CrossMedia.Current.IsCameraAvailable ||
                !CrossMedia.Current.IsTakePhotoSupported)
            {
                await dialogService.ShowMessage(
                    "No camera",
                    " :( No camera avaliable");
                IsVisibleFoto = false;
            }

            // PickPhotoAsync chooses an existing photo rather than capturing one, and
            // PhotoSize.Medium asks the plugin to scale it down. A cancelled pick returns null,
            // which takes the else branch.
            file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions

            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
            }
            );

            if (file != null)

            {
                // The lambda opens a fresh stream from the file each time the image is loaded
                // instead of keeping one open.
                ImageSource = ImageSource.FromStream(() => { return file.GetStream(); });
            }
            else
            {
                IsVisibleFoto = false;
                return;
            }
            // Success state: the preview is shown, the add control is hidden and the replace
            // control is shown. DeletePicture reverses all three.
            IsVisibleFoto = true;
            IsVisibleAñadir = false;
            OtraPicture = true;
        }


        public ICommand DeletePictureCommand
        {
            get
            {
                return new RelayCommand(DeletePicture);
            }
        }

        /// <summary>
        /// Hides the preview without clearing ImageSource. Because file becomes null, the next
        /// error report asks for a capture again.
        /// </summary>
        private void DeletePicture()
        {
            IsVisibleFoto = false;
            IsVisibleAñadir = true;
            OtraPicture = false;
            file = null;
        }

        public ICommand GuardarErrorRecomendacionCommand
        {
            get
            {
                return new RelayCommand(GuardarErrorRecomendacion);
            }
        }
        private void GuardarErrorRecomendacion()
        {
            SugerenciaError();
        }

        /// <summary>
        /// Shown on construction. The method is async void, so the constructor does not wait for
        /// the dialog to close.
        /// </summary>
        private async void ProblemaConexion()
        {
            await dialogService.ShowMessage(
                   "Notificación",
                   $"Para una mejor cobertura y acceder a la app de forma rápida deberá activar los datos móviles de su teléfono o conectarse a una red wifi de velocidad rápida óptima. Ya que con la red mobile de la institución puede experimentar lentitud al cargar la información en la app."
               );
        }

        private async void SugerenciaError()
        {
            // Raised before the connectivity check so the indicator covers the whole operation;
            // each early return below lowers it again so it does not stay on.
            IsRunning = true;

            var connection2 = CrossConnectivity.Current.IsConnected;

            if (!connection2)
            {
                await dialogService.ShowMessage(
                    "Error",
                    "Check you internet connection.");
                IsRunning = false;
                return;
            }

            // Read once and used by both branches. With no stored user or parameter row these are
            // null and building the request throws.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            // Error branch: requires a description and then a picked file, checked in that order,
            // so an empty description is reported even when no photo was picked.
            if (!OPCION)
            {
                if (string.IsNullOrEmpty(TxtErorores))
                {
                    await dialogService.ShowMessage(
                        "Error",
                        "Debes ingresar una Observación");
                    IsRunning = false;
                    return;
                }

                if (file != null)
                {
                    // The file stream is read through FilesHelper.ReadFully into the byte array
                    // that goes into the request.
                    imageArray = FilesHelper.ReadFully(file.GetStream());
                }
                else
                {
                    await dialogService.ShowMessage(
                        "Notificación",
                        $"Toma una captura de tu problema.");
                    IsRunning = false;
                    return;
                }

                // Both branches build the same record type for the same endpoint. They differ only
                // in where the description comes from, in cod_Ges_Rec, and in the image, which
                // only this branch sends.
                GestionErrorSug gestionErr = new GestionErrorSug
                {
                    username = user.UserName,
                    email = user.Email,
                    estado = "A",
                    ImageArray = imageArray,
                    app = "3",
                    descripcion = TxtErorores,
                    cod_Ges_Rec = "0",
                };

                // The format string has no placeholders, so the extra argument is ignored and the
                // path is used as written.
                string parametro = string.Format("/GestionErroresSugerencias/PostSP_GestionErrores", "");
                var response = await apiService.PostSinList(
                        param.URLBase,
                        "/api",
                        parametro,
                        user.TokenType,
                        user.AccessToken,
                        gestionErr);

                // A failed post keeps the entered text and photo so the user can try again; only a
                // dialog is shown.
                if (!response.IsSuccess)
                {
                    await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");
                    IsRunning = false;
                    return;
                }

                
                await dialogService.ShowMessage(
                        "Notificación",
                        $"Solicitud de problema fue enviado a Soporte.");
                // The file is disposed only after the report was sent; a failed send keeps it
                // readable for another attempt.
                file?.Dispose();

            }

            // Suggestion branch: only TxtRecomendacion is required, and no image is sent.
            if (OPCION)
            {
                if (string.IsNullOrEmpty(TxtRecomendacion))
                {
                    await dialogService.ShowMessage(
                        "Error",
                        "Debes ingresar una Observacion");
                    IsRunning = false;
                    return;
                }

                GestionErrorSug gestionErr1 = new GestionErrorSug
                {
                    username = user.UserName,
                    email = user.Email,
                    estado = "A",
                    app = "3",
                    descripcion = TxtRecomendacion,
                    cod_Ges_Rec = "1",
                };

                string parametro = string.Format("/GestionErroresSugerencias/PostSP_GestionErrores", "");
                var response = await apiService.PostSinList(
                        param.URLBase,
                        "/api",
                        parametro,
                        user.TokenType,
                        user.AccessToken,
                        gestionErr1);

                if (!response.IsSuccess)
                {
                    await dialogService.ShowMessage("Notificación", "Error al guardar el registro.");
                    IsRunning = false;
                    return;
                }



                await dialogService.ShowMessage(
                        "Notificación",
                        $"Recomendación fue enviada a soporte.");
            }

            // Reached after the post for the current mode succeeds; the busy flag is lowered
            // before the screen is popped.
            IsRunning = false;

            await navigationService.Back();

        }
    }
}
