// Stand-in for Plugin.Media.Abstractions.IMedia (Plugin.Media): the type of CrossMedia.Current.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Camera and photo picker.
    /// </summary>
    public interface IMedia
    {
        /// <summary>Prepares the camera and picker; completes at once here.</summary>
        Task Initialize();

        /// <summary>True when there is a camera.</summary>
        bool IsCameraAvailable { get; }

        /// <summary>True when the camera can take photos.</summary>
        bool IsTakePhotoSupported { get; }

        /// <summary>Takes a photo; null when the user cancels.</summary>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        /// <summary>Picks an existing photo; null when the user cancels.</summary>
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
