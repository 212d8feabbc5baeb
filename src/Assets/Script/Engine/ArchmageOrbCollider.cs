using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The collider of an archmage's orb; it knows whose orb it is, so nobody hits their own orb.</summary>
	public class ArchmageOrbCollider : MonoBehaviour
	{
		public CreatureScript Owner { get; private set; }

		public void SetOwner(CreatureScript owner)
		{
			Owner = owner;
		}
	}
}
