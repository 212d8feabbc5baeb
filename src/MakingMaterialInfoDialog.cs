using Assets.Script.Engine;

/// <summary>
/// A crafting material: its icon, name and the count owned, opened from the crafting window.
/// </summary>
public class MakingMaterialInfoDialog : CloseOnClickDialog
{
	public InventoryRenderer m_materialRenderer;
	public UILabel m_ownCountLabel;

	MakingDialog m_makingDialog;

	public void SetData(StackItemTableID stackItemTableId, MakingDialog makingDialog)
	{
		m_makingDialog = makingDialog;
		m_materialRenderer.setData(StackItemTable.GetInfo(stackItemTableId));
		var owned = Engine.Instance.InventoryManager.GetStackInventoryItem(stackItemTableId);
		m_ownCountLabel.text = (owned == null ? 0 : owned.Count).ToString();
	}
}
