// Stand-in for the Unity engine: RuntimeAnimatorController, an Animator's states (blank: no clips).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips
		{
			get { return new AnimationClip[0]; }
		}
	}
}
