using System;
using UnityEngine;

/// <summary>
/// The guild contribution rankings, alone or as a tab of the guild window; m_dialogDisposeEvent
/// runs when it closes.
/// </summary>
public class GuildRankingDialog : DialogComponent
{
	public UIButton m_shopButton;

	public Action m_dialogDisposeEvent;
	public Action<int> m_showShopDialog;

	public void OpenDialog()
	{
		gameObject.SetActive(true);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (m_showShopDialog != null)
			{
				m_showShopDialog(0);
			}
			return;
		}
		fadeOutEffect(0f);
	}

	protected override void DisposeImplement()
	{
		if (m_dialogDisposeEvent != null)
		{
			m_dialogDisposeEvent();
		}
		base.DisposeImplement();
	}
}
