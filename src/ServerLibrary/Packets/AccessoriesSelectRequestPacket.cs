/*
 * Request pairing a mail number with an item table id.
 */
namespace ServerLibrary.Packets
{
	public class AccessoriesSelectRequestPacket : AbstractRequestPacket, IPacket
	{
		public long MailNO;
		public ItemTableID ItemTableID;

		public PacketID ID
		{
			get { return PacketID.AccessoriesSelectRequest; }
		}
	}
}
