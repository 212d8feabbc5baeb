/*
 * Item changes in three lists: items added, ids deleted and items updated.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterItem
	{
		public InventoryItem[] _AddItem;
		public ItemID[] _DeleteItem;
		public InventoryItem[] _UpdateItem;
	}
}
