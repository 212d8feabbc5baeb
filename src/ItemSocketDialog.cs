using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// An item's sockets and the runes in them.
/// </summary>
public class ItemSocketDialog : DialogComponent
{
	public InventoryRenderer m_itemRenderer;

	public InventoryItem Item { get; private set; }

	/// <summary>
	/// bRefresh shows the item again in an open dialog.
	/// </summary>
	public void SetData(InventoryItem item, bool bRefresh)
	{
		Item = item;
		m_itemRenderer.setData(item, null);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
