/*
 * Packet describing how an attack from AttackerNetID landed on NetID. It records whether the
 * attack was blocked or counterattacked, whether it was long range, its AttackTable priority,
 * whether it was a groggy attack, and whether the target died now.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class AttackerDealDamagePacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;
		public bool AttackerBlocked;
		public bool TargetCounterAttacked;
		public bool IsLongRange;
		public AttackTable.AttackPriority AttackPriority;
		public bool IsGroggyAttack;
		public bool DeadNow;

		public AttackerDealDamagePacket(NetID netID, NetID attackerNetID, bool attackerBlocked, bool targetCounterAttacked, bool isLongRange, AttackTable.AttackPriority attackPriority, bool isGroggyAttack, bool deadNow)
		{
			NetID = netID;
			AttackerNetID = attackerNetID;
			AttackerBlocked = attackerBlocked;
			TargetCounterAttacked = targetCounterAttacked;
			IsLongRange = isLongRange;
			AttackPriority = attackPriority;
			IsGroggyAttack = isGroggyAttack;
			DeadNow = deadNow;
		}

		/// <summary>
		/// Kept because the full constructor hides the implicit parameterless one; every field
		/// stays at its default.
		/// </summary>
		public AttackerDealDamagePacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.AttackerDealDamage; }
		}
	}
}
