/*
 * Packet reporting a missed attack by AttackerNetID on NetID.
 */
namespace ServerLibrary.Packets
{
	public class AttackMissPacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;

		public AttackMissPacket(NetID netID, NetID attackerNetID)
		{
			NetID = netID;
			AttackerNetID = attackerNetID;
		}

		/// <summary>
		/// Declared because the two-argument constructor removes the implicit parameterless one.
		/// </summary>
		public AttackMissPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.AttackMiss; }
		}
	}
}
