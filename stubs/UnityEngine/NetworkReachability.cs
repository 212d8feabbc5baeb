// Stand-in for the Unity engine: NetworkReachability, how the device reaches the internet.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}
}
