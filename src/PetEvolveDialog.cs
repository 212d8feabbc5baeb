using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The pet about to evolve.
/// </summary>
public class PetEvolveDialog : DialogComponent
{
	public InventoryRenderer m_petRenderer;

	public void SetData(InventoryItem item)
	{
		m_petRenderer.setData(item, null);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
