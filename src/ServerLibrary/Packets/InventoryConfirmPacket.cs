/*
 * Reply tagged InventoryConfirm that holds a success flag and the list of inventory items.
 */
namespace ServerLibrary.Packets
{
	public class InventoryConfirmPacket : IPacket
	{
		public bool Success;
		public InventoryItem[] InventoryItems;

		public PacketID ID
		{
			get { return PacketID.InventoryConfirm; }
		}
	}
}
