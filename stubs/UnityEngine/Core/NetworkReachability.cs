// Stand-in for UnityEngine (Unity engine): NetworkReachability — how the device reaches the internet.
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }
}
