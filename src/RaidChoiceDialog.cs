using System;
using UnityEngine;

/// <summary>
/// The raid menu; its shop button opens the shop through OnShopCreate.
/// </summary>
public class RaidChoiceDialog : DialogComponent
{
	public UIButton m_shopButton;

	public Action<int> OnShopCreate;

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (OnShopCreate != null)
			{
				OnShopCreate(0);
			}
			return;
		}
		fadeOutEffect(0f);
	}
}
