using System;
using UnityEngine;

/// <summary>
/// The skill tree; its shop button opens the shop through ShowShopDialog.
/// </summary>
public class SkillDialog : DialogComponent
{
	public UIButton m_shopButton;

	public Action<int> ShowShopDialog;

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (ShowShopDialog != null)
			{
				ShowShopDialog(0);
			}
			return;
		}
		fadeOutEffect(0f);
	}
}
