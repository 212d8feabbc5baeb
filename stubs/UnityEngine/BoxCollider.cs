// Stand-in for the Unity engine: BoxCollider, a box shape (trigger messages only).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
		}
	}
}
