using UnityEngine;

namespace SelbeRio.Data.Connectivity
{
    /// <summary>
    /// Whether the device can reach a network, as the engine reports it.
    /// </summary>
    public static class ConnectivityChecker
    {
        public static ConnectivityStatus Status { get; private set; }

        public static void CheckInternet()
        {
            Status = Application.internetReachability == NetworkReachability.NotReachable ? ConnectivityStatus.NOT_CONNECTED : ConnectivityStatus.CONNECTED;
        }
    }
}
