// Stand-in for Unity's UnityEngine.NetworkReachability (not the engine).
namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
