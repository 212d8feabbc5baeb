// Stand-in for the Unity engine: SphereCollider, a ball shape around the object (trigger messages only).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}
}
