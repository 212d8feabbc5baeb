using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// An item before and after its upgrade; OnUpgrade runs on close.
/// </summary>
public class ItemUpgradeSuccessDialog : DialogComponent
{
	public InventoryRenderer m_oldRenderer;
	public InventoryRenderer m_newRenderer;

	public Action OnUpgrade;

	public void SetData(InventoryItem oldItem, InventoryItem newItem)
	{
		m_oldRenderer.setData(oldItem, null);
		m_newRenderer.setData(newItem, null);
	}

	public void OnButtonClick(GameObject target)
	{
		if (OnUpgrade != null)
		{
			OnUpgrade();
		}
		fadeOutEffect(0f);
	}
}
