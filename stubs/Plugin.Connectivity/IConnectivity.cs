// Stand-in for Plugin.Connectivity.Abstractions.IConnectivity (Plugin.Connectivity): the type of CrossConnectivity.Current.
namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Network state.
    /// </summary>
    public interface IConnectivity
    {
        /// <summary>
        /// True when a network connection is available.
        /// </summary>
        bool IsConnected { get; }
    }
}
