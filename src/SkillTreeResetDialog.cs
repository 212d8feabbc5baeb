using System;
using UnityEngine;

/// <summary>
/// Two ways to reset the skill tree, each with its own action.
/// </summary>
public class SkillTreeResetDialog : DialogComponent
{
	public UIButton m_select0Button;
	public UIButton m_select1Button;

	Action m_select0;
	Action m_select1;

	public void SetData(Action selectAction0, Action selectAction1)
	{
		m_select0 = selectAction0;
		m_select1 = selectAction1;
	}

	public void OnButtonClick(GameObject target)
	{
		Action action = target == m_select0Button.gameObject ? m_select0 : target == m_select1Button.gameObject ? m_select1 : null;
		if (action != null)
		{
			action();
		}
		fadeOutEffect(0f);
	}
}
