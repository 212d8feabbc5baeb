using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Shows the item whose options are about to change.
/// </summary>
public class OptionChangeDialog : DialogComponent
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
