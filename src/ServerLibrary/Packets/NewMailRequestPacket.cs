/*
 * Request with no fields, identified only by its NewMailRequest packet ID.
 */
namespace ServerLibrary.Packets
{
	public class NewMailRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.NewMailRequest; }
		}
	}
}
