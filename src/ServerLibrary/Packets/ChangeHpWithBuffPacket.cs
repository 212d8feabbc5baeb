/*
 * Packet carrying an HP Value change for a creature, tied to buffs.
 */
namespace ServerLibrary.Packets
{
	public class ChangeHpWithBuffPacket : IPacket
	{
		public NetID NetID;
		public int Value;

		public PacketID ID
		{
			get { return PacketID.ChangeHpWithBuffPacket; }
		}
	}
}
