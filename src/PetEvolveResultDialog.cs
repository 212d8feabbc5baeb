using ServerLibrary.Packets;

/// <summary>
/// A pet before and after its evolution.
/// </summary>
public class PetEvolveResultDialog : CloseOnClickDialog
{
	public InventoryRenderer m_prevRenderer;
	public InventoryRenderer m_newRenderer;

	public void SetData(InventoryItem prevItem, InventoryItem item)
	{
		m_prevRenderer.setData(prevItem, null);
		m_newRenderer.setData(item, null);
	}
}
