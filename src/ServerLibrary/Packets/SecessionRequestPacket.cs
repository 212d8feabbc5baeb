/*
 * Secession request with no fields. Only its packet ID identifies it.
 */
namespace ServerLibrary.Packets
{
	public class SecessionRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.SecessionRequest; }
		}
	}
}
