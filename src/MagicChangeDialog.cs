using ServerLibrary.Packets;

/// <summary>
/// The item whose magic (legend) options are about to change.
/// </summary>
public class MagicChangeDialog : CloseOnClickDialog
{
	public InventoryRenderer m_itemRenderer;

	/// <summary>
	/// bRefresh shows the item again in an open dialog.
	/// </summary>
	public void SetData(InventoryItem item, bool bRefresh)
	{
		m_itemRenderer.setData(item, null);
	}
}
