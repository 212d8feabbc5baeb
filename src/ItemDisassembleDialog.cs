using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Asks whether to break the item down into materials: the item, and a label a material that
/// DisassembleTable gives for its disassemble group and level (low, middle, high, special). The
/// confirm breaks it down; any button closes it.
/// </summary>
public class ItemDisassembleDialog : CloseOnClickDialog
{
	public InventoryRenderer m_itemRenderer;
	public UILabel[] m_materialLabels;

	ItemID m_itemID;

	public void SetData(InventoryItem item)
	{
		m_itemID = item.ID;
		m_itemRenderer.setData(item, null);
		DisassembleResultInfo[] results = DisassembleTable.GetResultInfos(new DisassembleKey(item.Info.DisassembleID, new ItemLevel((sbyte)item.Level)));
		for (int i = 0; i < m_materialLabels.Length; i++)
		{
			bool isMaterial = i < results.Length && results[i].TableID != -1;
			m_materialLabels[i].gameObject.SetActive(isMaterial);
			if (isMaterial)
				m_materialLabels[i].text = StackItemTable.GetInfo(new StackItemTableID(results[i].TableID)).Name + " x" + results[i].Count;
		}
	}

	public void OnConfirmButtonClick()
	{
		Engine.Instance.InventoryManager.ReqDisassembleItem(m_itemID);
		fadeOutEffect(0f);
	}
}
