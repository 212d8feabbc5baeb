using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Picks the grades of items to sell at once from one inventory tab: the server's update takes
/// each out and pays its gold.
/// </summary>
public class ItemGradeSellDialog : ItemGradeSelectDialog
{
	protected override void Act(InventoryItem item)
	{
		Engine.Instance.InventoryManager.ReqSellItem(item.ID);
	}
}
