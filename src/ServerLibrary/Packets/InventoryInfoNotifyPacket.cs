/*
 * Notification tagged InventoryInfoNotify that pushes a list of inventory items and has no result
 * code.
 */
namespace ServerLibrary.Packets
{
	public class InventoryInfoNotifyPacket : IPacket
	{
		public InventoryItem[] InventoryItems;

		public PacketID ID
		{
			get { return PacketID.InventoryInfoNotify; }
		}
	}
}
