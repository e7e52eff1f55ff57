// Stand-in for Android.Runtime.ResourceIdManager (Mono.Android): the one member Resource.Designer.cs calls.
namespace Android.Runtime
{
    /// <summary>
    /// Updates the Android resource ids of referenced libraries.
    /// </summary>
    public static class ResourceIdManager
    {
        /// <summary>
        /// Nothing to do: on this machine there are no Android resource ids to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
