/*
 * Zone clear notice with no fields, only its packet ID.
 */
namespace ServerLibrary.Packets
{
	public class ZoneClearPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ZoneClear; }
		}
	}
}
