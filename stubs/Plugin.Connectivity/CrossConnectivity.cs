// Stand-in for Plugin.Connectivity.CrossConnectivity (Plugin.Connectivity): the network state of this machine.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    /// <summary>
    /// Entry point to the connectivity state.
    /// </summary>
    public static class CrossConnectivity
    {
        private static readonly IConnectivity current = new ConnectivityImplementation();

        /// <summary>
        /// The connectivity state of this machine.
        /// </summary>
        public static IConnectivity Current
        {
            get { return current; }
        }
    }
}
