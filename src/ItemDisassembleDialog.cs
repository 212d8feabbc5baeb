using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Shows the item about to be broken down into materials.
/// </summary>
public class ItemDisassembleDialog : DialogComponent
{
	public InventoryRenderer m_itemRenderer;

	public void SetData(InventoryItem item)
	{
		m_itemRenderer.setData(item, null);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
