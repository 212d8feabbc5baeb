using ServerLibrary.Packets;

/// <summary>
/// The pet about to evolve.
/// </summary>
public class PetEvolveDialog : CloseOnClickDialog
{
	public InventoryRenderer m_petRenderer;

	public void SetData(InventoryItem item)
	{
		m_petRenderer.setData(item, null);
	}
}
