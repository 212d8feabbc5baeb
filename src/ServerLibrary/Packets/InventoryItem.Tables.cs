namespace ServerLibrary.Packets
{
	/// <summary>
	/// Lookups in the item tables.
	/// </summary>
	public partial class InventoryItem
	{
		public ItemInfo Info { get { return ItemTable.GetItemInfo(ItemTableID); } }

		public string Name { get { return Info.Name; } }

		public ItemLevelKey GetLevelKey()
		{
			return new ItemLevelKey(Info.RegionID, Level);
		}
	}
}
