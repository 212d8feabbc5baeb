using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Offers to put on an item that is better than the one worn: confirm equips it (OnConfirm gets its
/// ID), cancel declines.
/// </summary>
public class BetterEquipedItemDialog : DialogComponent
{
	public InventoryRenderer m_itemRenderer;
	public UIButton m_confirmButton;
	public UIButton m_cancelButton;

	InventoryItem m_item;
	Action<ItemID> m_onConfirm;
	Action m_onCancel;

	public void SetData(InventoryItem item, Action<ItemID> onConfirm, Action onCancel)
	{
		m_item = item;
		m_onConfirm = onConfirm;
		m_onCancel = onCancel;
		m_itemRenderer.setData(item, null);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject)
		{
			if (m_onConfirm != null)
			{
				m_onConfirm(m_item.ID);
			}
		}
		else if (target == m_cancelButton.gameObject && m_onCancel != null)
		{
			m_onCancel();
		}
		fadeOutEffect(0f);
	}
}
