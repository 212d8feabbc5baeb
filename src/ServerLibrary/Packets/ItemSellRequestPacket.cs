/*
 * Request tagged ItemSellRequest that names one item ID.
 */
namespace ServerLibrary.Packets
{
	public class ItemSellRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;

		public PacketID ID
		{
			get { return PacketID.ItemSellRequest; }
		}
	}
}
