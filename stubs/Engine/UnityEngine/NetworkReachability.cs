// Stand-in for UnityEngine.NetworkReachability: network state reported by Application.
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
