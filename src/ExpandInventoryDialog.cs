using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Tells that the bag lacks room (needCount slots) and offers to expand it (for gems) or to open
/// the inventory to make room.
/// </summary>
public class ExpandInventoryDialog : DialogComponent
{
	public UILabel m_needCountLabel;
	public UIButton m_inventoryButton;
	public UIButton m_expandButton;

	Action m_onInventoryWindow;

	public void SetData(int needCount, Action onInventoryWindow)
	{
		m_needCountLabel.text = needCount.ToString();
		m_onInventoryWindow = onInventoryWindow;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_expandButton.gameObject)
		{
			Engine.Instance.InventoryManager.OnExtentInventorySize();
		}
		else if (target == m_inventoryButton.gameObject && m_onInventoryWindow != null)
		{
			m_onInventoryWindow();
		}
		fadeOutEffect(0f);
	}
}
