// Stand-in for the Unity engine: KeyCode, the keys the scripts ask for (Unity's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Mouse0 = 323
	}
}
