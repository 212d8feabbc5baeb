// Stand-in for the Unity engine: AnimationClip, a recorded animation (blank: no length).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}
}
