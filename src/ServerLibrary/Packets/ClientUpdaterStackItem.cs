/*
 * Stack item changes in three lists: items added, table ids deleted and items updated.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterStackItem
	{
		public StackInventoryItem[] _AddItem;
		public StackItemTableID[] _DeleteItem;
		public StackInventoryItem[] _UpdateItem;
	}
}
