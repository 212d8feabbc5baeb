using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>An item picked up on an exploration map, kept for the result.</summary>
	public class ExplorationRewardItem
	{
		public ExplorationRewardItem(InventoryItem inventoryItem, StackInventoryItem stackItem)
		{
			InventoryItem = inventoryItem;
			StackItem = stackItem;
		}

		public InventoryItem InventoryItem { get; private set; }
		public StackInventoryItem StackItem { get; private set; }
	}
}
