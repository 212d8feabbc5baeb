/*
 * Request tagged ItemComposeRequest that lists the item IDs in a single array field named ItemID.
 */
namespace ServerLibrary.Packets
{
	public class ItemComposeRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID[] ItemID;

		public PacketID ID
		{
			get { return PacketID.ItemComposeRequest; }
		}
	}
}
