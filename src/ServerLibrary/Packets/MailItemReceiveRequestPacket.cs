/*
 * Asks to receive the single mail identified by MailNO.
 */
namespace ServerLibrary.Packets
{
	public class MailItemReceiveRequestPacket : AbstractRequestPacket, IPacket
	{
		public long MailNO;

		public PacketID ID
		{
			get { return PacketID.MailItemReciveRequest; }
		}
	}
}
