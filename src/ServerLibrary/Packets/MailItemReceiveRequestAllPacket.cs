/*
 * Asks to receive every mail in the MailBoxCategory box at once.
 */
namespace ServerLibrary.Packets
{
	public class MailItemReceiveRequestAllPacket : AbstractRequestPacket, IPacket
	{
		public MailBoxCategory MailBoxCategory;

		public PacketID ID
		{
			get { return PacketID.MailItemReciveAllRequest; }
		}
	}
}
