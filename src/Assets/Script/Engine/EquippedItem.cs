using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>An item worn in a slot, as handed to a model for show (previews, show windows).</summary>
	public class EquippedItem : InventoryItem
	{
		public EquippedItem()
		{
		}

		public EquippedItem(InventoryItem item)
		{
			ID = item.ID;
			ItemTableID = item.ItemTableID;
			Equip = true;
			Level = item.Level;
			Exp = item.Exp;
			EquipIndex = item.EquipIndex;
			DynamicOptions = item.DynamicOptions;
			SocketInfos = item.SocketInfos;
		}
	}
}
