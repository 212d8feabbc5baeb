/*
 * Message carrying only the NetID for PacketID.GroggyRaid.
 */
namespace ServerLibrary.Packets
{
	public class GroggyRaidPacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.GroggyRaid; }
		}
	}
}
