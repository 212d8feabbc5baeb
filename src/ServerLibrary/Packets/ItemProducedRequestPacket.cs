/*
 * Request tagged ItemProducedRequest with a production ID, a produced count, a seed item, material
 * item IDs and a SelectPoss byte array.
 */
namespace ServerLibrary.Packets
{
	public class ItemProducedRequestPacket : AbstractRequestPacket, IPacket
	{
		public int ItemProducedID;
		public int ProducedCount;
		public ItemID SeedItemID;
		public ItemID[] ItemMaterialIDs;
		public byte[] SelectPoss;

		public PacketID ID
		{
			get { return PacketID.ItemProducedRequest; }
		}
	}
}
