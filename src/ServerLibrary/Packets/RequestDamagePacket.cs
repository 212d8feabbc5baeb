/*
 * Damage request with target and attacker NetIDs, critical and long-range flags and a long damage
 * amount.
 */
namespace ServerLibrary.Packets
{
	public class RequestDamagePacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;
		public bool IsCritical;
		public long Damage;
		public bool IsLongRange;

		public RequestDamagePacket(NetID netID, NetID attackerNetID, bool isCritical, long damage, bool isLongRange)
		{
			NetID = netID;
			AttackerNetID = attackerNetID;
			IsCritical = isCritical;
			Damage = damage;
			IsLongRange = isLongRange;
		}

		/// <summary>
		/// Leaves both NetIDs at raw 0 rather than NetID.Invalid; it is kept because the full
		/// constructor removes the implicit one.
		/// </summary>
		public RequestDamagePacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.RequestDamage; }
		}
	}
}
