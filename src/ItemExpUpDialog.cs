using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Shows an item's experience after an upgrade; closing it runs OnUpgradeDelegate.
/// </summary>
public class ItemExpUpDialog : DialogComponent
{
	public InventoryRenderer m_itemRenderer;
	public UILabel m_expLabel;

	public Action OnUpgradeDelegate;

	public void SetData(InventoryItem item, ItemExp newExp)
	{
		m_itemRenderer.setData(item, null);
		m_expLabel.text = newExp.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (OnUpgradeDelegate != null)
		{
			OnUpgradeDelegate();
		}
		fadeOutEffect(0f);
	}
}
