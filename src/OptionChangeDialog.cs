using ServerLibrary.Packets;

/// <summary>
/// Shows the item whose options are about to change.
/// </summary>
public class OptionChangeDialog : CloseOnClickDialog
{
	public InventoryRenderer m_itemRenderer;

	public void SetData(InventoryItem item)
	{
		m_itemRenderer.setData(item, null);
	}
}
