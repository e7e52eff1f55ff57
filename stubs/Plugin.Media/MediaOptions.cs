// Stand-in for the option types of Plugin.Media.Abstractions (Plugin.Media): how a photo is taken or picked.
using System;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Size of the returned photo.
    /// </summary>
    public enum PhotoSize
    {
        Medium
    }

    /// <summary>
    /// Camera to start with.
    /// </summary>
    public enum CameraDevice
    {
        Rear,
        Front
    }

    /// <summary>
    /// Options of <see cref="IMedia.PickPhotoAsync"/>.
    /// </summary>
    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    /// <summary>
    /// Options of <see cref="IMedia.TakePhotoAsync"/>.
    /// </summary>
    public class StoreCameraMediaOptions
    {
        /// <summary>Whether the photo is also saved to the album.</summary>
        public bool SaveToAlbum { get; set; }

        /// <summary>Album folder the photo is saved in.</summary>
        public string Directory { get; set; }

        public CameraDevice DefaultCamera { get; set; }

        public PhotoSize PhotoSize { get; set; }

        /// <summary>JPEG quality, 0 to 100.</summary>
        public int CompressionQuality { get; set; } = 100;

        /// <summary>Builds the view laid over the camera preview.</summary>
        public Func<object> OverlayViewProvider { get; set; }
    }
}
