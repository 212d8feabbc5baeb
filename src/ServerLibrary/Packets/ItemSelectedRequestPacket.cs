/*
 * Request tagged ItemSelectedRequest that names a mail number as a long and an ItemType.
 */
namespace ServerLibrary.Packets
{
	public class ItemSelectedRequestPacket : AbstractRequestPacket, IPacket
	{
		public long MailNO;
		public ItemType ItemType;

		public PacketID ID
		{
			get { return PacketID.ItemSelectedRequest; }
		}
	}
}
