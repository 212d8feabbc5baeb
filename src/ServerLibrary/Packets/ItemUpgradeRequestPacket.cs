/*
 * Request tagged ItemUpgradeRequest that names a target item and an array of material stack items.
 */
namespace ServerLibrary.Packets
{
	public class ItemUpgradeRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID TargetItemID;
		public StackInventoryItem[] MaterialStackItems;

		/// <summary>
		/// Keeps the caller's array reference, so later edits to that array show up in this packet.
		/// </summary>
		public ItemUpgradeRequestPacket(ItemID targetItemID, StackInventoryItem[] materialStackItems)
		{
			TargetItemID = targetItemID;
			MaterialStackItems = materialStackItems;
		}

		/// <summary>
		/// Leaves TargetItemID at its default and MaterialStackItems null.
		/// </summary>
		public ItemUpgradeRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.ItemUpgradeRequest; }
		}
	}
}
