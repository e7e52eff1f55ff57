// Stand-in for Plugin.Media.CrossMedia (Plugin.Media): entry point to the camera and the photo picker.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    /// <summary>
    /// Entry point to the camera and the photo picker.
    /// </summary>
    public static class CrossMedia
    {
        private static readonly IMedia current = new MediaImplementation();

        /// <summary>
        /// The camera and picker of this machine.
        /// </summary>
        public static IMedia Current
        {
            get { return current; }
        }
    }
}
