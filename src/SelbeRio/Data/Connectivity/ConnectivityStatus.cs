/*
 * States of the network check; ConnectivityChecker sets only CONNECTED or NOT_CONNECTED.
 */
namespace SelbeRio.Data.Connectivity
{
    public enum ConnectivityStatus
    {
        UNCHECKED,
        CHECKING,
        CONNECTED,
        NOT_CONNECTED
    }
}
