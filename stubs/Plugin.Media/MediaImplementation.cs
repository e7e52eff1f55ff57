// Stand-in for the media implementation of Plugin.Media: the "camera" and the picker ask the user for an image file.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media
{
    /// <summary>
    /// This machine has no camera: taking or picking a photo asks, through the page's prompt,
    /// for the name of an image file and returns that file. An empty or cancelled answer, or a
    /// file that does not exist, gives null (cancelled).
    /// </summary>
    internal sealed class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable
        {
            get { return true; }
        }

        public bool IsTakePhotoSupported
        {
            get { return true; }
        }

        public Task Initialize()
        {
            return Task.CompletedTask;
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return AskForFileAsync();
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return AskForFileAsync();
        }

        private static async Task<MediaFile> AskForFileAsync()
        {
            string name = await Application.Current.MainPage.DisplayPromptAsync(
                "Foto", "Nombre del archivo de imagen:", "Aceptar", "Cancelar");
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            string path = Path.GetFullPath(name.Trim());
            if (!File.Exists(path))
            {
                return null;
            }
            return new MediaFile(path, File.ReadAllBytes(path));
        }
    }
}
