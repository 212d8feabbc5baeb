using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Picks the skill that a royal rank grants: one button a skill; the index picked goes to the
/// select event.
/// </summary>
public class RoyalRankSkillSelectDialog : DialogComponent
{
	public UILabel m_rankNameLabel;
	public UILabel[] m_skillNameLabels;
	public UIButton[] m_skillButtons;

	Action<int> m_onSelect;

	public void SetData(RoyalRankInfo info, Action<int> onSelect)
	{
		m_onSelect = onSelect;
		m_rankNameLabel.text = info.Name;
		m_skillNameLabels[0].text = info.SkillName1;
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_skillButtons.Length; i++)
		{
			if (target == m_skillButtons[i].gameObject && m_onSelect != null)
			{
				m_onSelect(i);
			}
		}
		fadeOutEffect(0f);
	}
}
