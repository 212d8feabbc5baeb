// Stand-in for the Unity engine: Collider, a physics shape; only trigger messages run (PhysicsTriggers).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Collider()
		{
			PhysicsTriggers.s_colliders.Add(this);
		}

		/// <summary>The world box around the shape; a point at the object for a shape of no size.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}
}
