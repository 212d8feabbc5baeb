/*
 * Damage report for one NetID that gives the attacker, critical and long-range flags, damage,
 * remaining Hp and an exploration monster ID.
 */
namespace ServerLibrary.Packets
{
	public class OnDamagedPacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;
		public bool IsCritical;
		/// <summary>
		/// Damage is a long while Hp is an int, so one damage value can exceed the whole Hp range.
		/// </summary>
		public long Damage;
		public int Hp;
		public bool IsLongRange;
		public int ExplorationMonsterID;

		public OnDamagedPacket(NetID netID, NetID attackerNetID, bool isCritical, long damage, int hp, bool isLongRange, int explorationMonsterID)
		{
			NetID = netID;
			AttackerNetID = attackerNetID;
			IsCritical = isCritical;
			Damage = damage;
			Hp = hp;
			IsLongRange = isLongRange;
			ExplorationMonsterID = explorationMonsterID;
		}

		/// <summary>
		/// Declaring the full constructor removes the implicit one, so this keeps new
		/// OnDamagedPacket() available, with every field at its default.
		/// </summary>
		public OnDamagedPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.OnDamaged; }
		}
	}
}
