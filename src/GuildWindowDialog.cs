using System;
using UnityEngine;

/// <summary>
/// A guild window (board, rankings, missions): its shop button asks m_showShopDialog for the shop,
/// any other button closes it; m_dialogDisposeEvent runs when it closes.
/// </summary>
public class GuildWindowDialog : DialogComponent
{
	public UIButton m_shopButton;

	public Action<int> m_showShopDialog;

	/// <summary>
	/// The OnDispose of the dialog, under the name the guild windows' callers use.
	/// </summary>
	public Action m_dialogDisposeEvent
	{
		get { return OnDispose; }
		set { OnDispose = value; }
	}

	public virtual void OpenDialog()
	{
		gameObject.SetActive(true);
	}

	public virtual void OnButtonClick(GameObject target)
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
}
