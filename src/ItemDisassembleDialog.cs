using ServerLibrary.Packets;

/// <summary>
/// Shows the item about to be broken down into materials.
/// </summary>
public class ItemDisassembleDialog : CloseOnClickDialog
{
	public InventoryRenderer m_itemRenderer;

	public void SetData(InventoryItem item)
	{
		m_itemRenderer.setData(item, null);
	}
}
