/*
 * Asks to enter the zone with the given ZoneID.
 */
namespace ServerLibrary.Packets
{
	public class ZoneEnterRequestPacket : AbstractRequestPacket, IPacket
	{
		public int ZoneID;

		public PacketID ID
		{
			get { return PacketID.ZoneEnterRequest; }
		}
	}
}
