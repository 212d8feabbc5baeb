using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A pet before and after its evolution.
/// </summary>
public class PetEvolveResultDialog : DialogComponent
{
	public InventoryRenderer m_prevRenderer;
	public InventoryRenderer m_newRenderer;

	public void SetData(InventoryItem prevItem, InventoryItem item)
	{
		m_prevRenderer.setData(prevItem, null);
		m_newRenderer.setData(item, null);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
