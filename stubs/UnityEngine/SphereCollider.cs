// Stand-in for the Unity engine: SphereCollider.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
	}
}
