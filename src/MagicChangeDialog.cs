using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The item whose magic (legend) options are about to change.
/// </summary>
public class MagicChangeDialog : DialogComponent
{
	public InventoryRenderer m_itemRenderer;

	/// <summary>
	/// bRefresh shows the item again in an open dialog.
	/// </summary>
	public void SetData(InventoryItem item, bool bRefresh)
	{
		m_itemRenderer.setData(item, null);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
