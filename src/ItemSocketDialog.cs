using ServerLibrary.Packets;

/// <summary>
/// An item's sockets and the runes in them.
/// </summary>
public class ItemSocketDialog : CloseOnClickDialog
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
}
