// Stand-in for the Unity engine: Collider, a physics shape (no physics runs).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world box around the shape; a point at the object for a shape of no size.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}
}
