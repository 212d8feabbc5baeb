/*
 * Asks to leave the zone with the given ZoneID.
 */
namespace ServerLibrary.Packets
{
	public class ZoneLeaveRequestPacket : AbstractRequestPacket, IPacket
	{
		public int ZoneID;

		public PacketID ID
		{
			get { return PacketID.ZoneLeaveRequest; }
		}
	}
}
