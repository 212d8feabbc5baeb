using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Picks the grades of items to disassemble at once from one inventory tab: each goes, and the
/// materials the server gives (their new totals) come in.
/// </summary>
public class ItemGradeDisassembleDialog : ItemGradeSelectDialog
{
	protected override void Act(InventoryItem item)
	{
		Engine.Instance.InventoryManager.ReqDisassembleItem(item.ID);
	}
}
