// Stand-in for the Unity engine: HideFlags, editor visibility of an object (kept, no effect).
namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61
	}
}
