using System;
using UnityEngine;

/// <summary>
/// The guild missions window, alone or as a tab of the guild window (which then asks it to refresh
/// its tab marks through m_invalidateGuildTabbuttons). m_dialogDisposeEvent runs when it closes.
/// </summary>
public class GuildMissionDialog : DialogComponent
{
	public UIButton m_shopButton;

	public Action m_dialogDisposeEvent;
	public Action<int> m_showShopDialog;
	public Action m_invalidateGuildTabbuttons;

	public void OpenDialog()
	{
		gameObject.SetActive(true);
		if (m_invalidateGuildTabbuttons != null)
		{
			m_invalidateGuildTabbuttons();
		}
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
