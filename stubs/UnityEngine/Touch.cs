// Stand-in for the Unity engine: Touch, one finger on the screen (set by the host).
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}
}
