using System;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// Changes a member's grade in the guild: one button a grade; the member and the grade picked go
/// to ChangeMemberPosition.
/// </summary>
public class GuildChangeMemberGradeDialog : DialogComponent
{
	public UILabel m_nameLabel;

	/// <summary>
	/// One button a grade, in GuildMemberGrade order.
	/// </summary>
	public UIButton[] m_gradeButtons;

	public Action<UserID, GuildMemberGrade> ChangeMemberPosition;

	GuildMemberInfo m_member;

	public void SetData(GuildMemberInfo member)
	{
		m_member = member;
		m_nameLabel.text = member.CreatureName;
		for (int i = 0; i < m_gradeButtons.Length; i++)
		{
			m_gradeButtons[i].isEnabled = (GuildMemberGrade)i != member.GuildMemberGrade;
		}
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_gradeButtons.Length; i++)
		{
			if (target == m_gradeButtons[i].gameObject && ChangeMemberPosition != null)
			{
				ChangeMemberPosition(m_member.UserID, (GuildMemberGrade)i);
			}
		}
		fadeOutEffect(0f);
	}
}
