// Stand-in for the connectivity implementation of Plugin.Connectivity: reads this machine's network interfaces.
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    /// <summary>
    /// Reports whether this machine has a network interface that is up (read on each call).
    /// </summary>
    internal sealed class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
