// Stand-in for the Unity engine: DownloadHandlerBuffer, a download kept in memory.
namespace UnityEngine.Experimental.Networking
{
	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}
}
