// Stand-in for Plugin.Media.Abstractions.MediaFile (Plugin.Media): a taken or picked photo.
using System;
using System.IO;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// A photo, read into memory when it was taken or picked.
    /// </summary>
    public sealed class MediaFile : IDisposable
    {
        private readonly string path;
        private byte[] data;

        internal MediaFile(string path, byte[] data)
        {
            this.path = path;
            this.data = data;
        }

        /// <summary>
        /// A new stream over the photo, at position 0, on each call.
        /// </summary>
        public Stream GetStream()
        {
            if (data == null)
            {
                throw new ObjectDisposedException(nameof(MediaFile), "The photo " + path + " was disposed.");
            }
            return new MemoryStream(data, false);
        }

        /// <summary>
        /// Releases the photo; <see cref="GetStream"/> throws afterwards.
        /// </summary>
        public void Dispose()
        {
            data = null;
        }
    }
}
