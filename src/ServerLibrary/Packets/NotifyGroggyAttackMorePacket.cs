/*
 * Pairs a target NetID with the NetID of its attacker.
 */
namespace ServerLibrary.Packets
{
	public class NotifyGroggyAttackMorePacket : IPacket
	{
		public NetID NetID;
		public NetID AttackerNetID;

		public PacketID ID
		{
			get { return PacketID.NotifyGroggyAttackMore; }
		}
	}
}
