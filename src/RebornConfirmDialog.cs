using System;
using UnityEngine;

/// <summary>
/// Asks before a rebirth; m_rebornComplete runs when the player confirms.
/// </summary>
public class RebornConfirmDialog : DialogComponent
{
	public UIButton m_confirmButton;

	public Action m_rebornComplete;

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject && m_rebornComplete != null)
		{
			m_rebornComplete();
		}
		fadeOutEffect(0f);
	}
}
