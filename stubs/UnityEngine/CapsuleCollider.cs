// Stand-in for the Unity engine: CapsuleCollider, a capsule shape (trigger messages only).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;
	}
}
