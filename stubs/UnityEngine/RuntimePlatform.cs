// Stand-in for the Unity engine: RuntimePlatform, the platforms the scripts tell apart.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11
	}
}
