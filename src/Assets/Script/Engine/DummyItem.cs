using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>
	/// An item worn only for show (the team costumes of low quality graphics): the item and the
	/// slot it goes in, with no inventory entry of its own.
	/// </summary>
	public class DummyItem
	{
		public ItemTableID ItemTableID;
		public EquipIndex EquipIndex;
		public int Level;

		/// <summary>An inventory item (with an id of its own after the real ones) for wearing the dummy.</summary>
		public static InventoryItem GetEquipInventoryItem(int index, DummyItem dummyItem, StackItemTableID socket)
		{
			var item = new InventoryItem();
			item.ID = new ItemID(-1 - index);
			item.ItemTableID = dummyItem.ItemTableID;
			item.EquipIndex = dummyItem.EquipIndex;
			item.Level = (byte)dummyItem.Level;
			item.Equip = true;
			item.SocketInfos = socket == StackItemTableID.Invalid ? new StackItemTableID[0] : new[] { socket };
			return item;
		}
	}
}
