// Stand-in for the Unity engine: AudioListener.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
