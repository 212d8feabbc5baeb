using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Something that can be picked and attacked: creatures and breakable objects.
	/// </summary>
	public interface ITarget : ICameraTarget
	{
		NetID NetID { get; }

		Vector3 Position { get; set; }

		Vector3 Center { get; }

		float Radius { get; }

		CreatureType CreatureType { get; }

		bool IsDead { get; set; }

		bool IsFalling { get; }

		bool Activate { get; set; }

		int TargetPriority { get; set; }

		void NotifyIamAttackingWaiting(CreatureScript attacker);

		void NotifyIamAttackingMore(CreatureScript attacker);
	}
}
