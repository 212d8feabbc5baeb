using System;
using UnityEngine;

/// <summary>
/// Tells that a newer version of the game is out; onClose gets true when the player chose to
/// update.
/// </summary>
public class UpdateGuideDialog : DialogComponent
{
	public UIButton m_updateButton;

	Action<bool> m_onClose;

	public void SetData(Action<bool> onClose)
	{
		m_onClose = onClose;
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClose != null)
		{
			m_onClose(target == m_updateButton.gameObject);
		}
		fadeOutEffect(0f);
	}
}
