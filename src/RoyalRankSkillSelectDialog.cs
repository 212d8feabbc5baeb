using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Picks the royal rank skill used after a rank-up: the first button takes the new rank's skill,
/// the second keeps the rank skill used now; the rank picked goes to the select event.
/// </summary>
public class RoyalRankSkillSelectDialog : DialogComponent
{
	public UILabel m_rankNameLabel;
	public UILabel[] m_skillNameLabels;
	public UIButton[] m_skillButtons;

	Action<int> m_onSelect;
	int[] m_ranks = new int[0];

	public void SetData(RoyalRankInfo info, Action<int> onSelect)
	{
		m_onSelect = onSelect;
		m_rankNameLabel.text = info.Name;
		m_ranks = new[] { info.Rank, Engine.Instance.RoyalRankSkillIndex };
		for (int i = 0; i < m_skillNameLabels.Length && i < m_ranks.Length; i++)
		{
			m_skillNameLabels[i].text = MissionTable.GetRoyalRankInfo(m_ranks[i]).SkillName1;
		}
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_skillButtons.Length && i < m_ranks.Length; i++)
		{
			if (target == m_skillButtons[i].gameObject && m_onSelect != null)
			{
				m_onSelect(m_ranks[i]);
			}
		}
		fadeOutEffect(0f);
	}
}
