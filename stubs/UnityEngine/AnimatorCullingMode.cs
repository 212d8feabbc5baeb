// Stand-in for the Unity engine: AnimatorCullingMode, when an Animator still animates off screen.
namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms
	}
}
