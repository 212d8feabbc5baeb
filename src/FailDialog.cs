using System;
using UnityEngine;

/// <summary>
/// The defeat screen: it suggests getting stronger through the inventory, the shop or the skills;
/// the exit button leaves.
/// </summary>
public class FailDialog : DialogComponent
{
	public UIButton m_inventoryButton;
	public UIButton m_shopButton;
	public UIButton m_skillButton;
	public UIButton m_exitButton;

	public Action OnOpenInventory;
	public Action OnOpenShop;
	public Action OnOpenSkill;
	public Action OnExit;

	public void OnButtonClick(GameObject target)
	{
		Action action = target == m_inventoryButton.gameObject ? OnOpenInventory
			: target == m_shopButton.gameObject ? OnOpenShop
			: target == m_skillButton.gameObject ? OnOpenSkill
			: OnExit;
		if (action != null)
		{
			action();
		}
		fadeOutEffect(0f);
	}
}
