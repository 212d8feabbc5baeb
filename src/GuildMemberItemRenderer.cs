using System;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// One member of a guild, or one player asking to join. A member row has the camp, grade and kick
/// buttons (button0 to button2); a request row has the accept and reject buttons (button1 and
/// button2). Clicks report the player.
/// </summary>
public class GuildMemberItemRenderer : MonoBehaviour
{
	public UILabel m_nameLabel;
	public UILabel m_gradeLabel;
	public UILabel m_contributionLabel;
	public LevelBackground m_level;
	public GameObject m_onlineMark;
	public GameObject m_attendedMark;
	public UIContainerProxy button0;
	public UIContainerProxy button1;
	public UIContainerProxy button2;

	public Action<UserID, ClassID> ClickCamp;
	public Action<UserID> ClickChangeGrade;
	public Action<UserID> ClickKick;
	public Action<UserID> ClickJoiningAccept;
	public Action<UserID> ClickJoiningReject;

	UserID m_userID;
	ClassID m_classID;
	bool m_isRequest;

	/// <summary>
	/// attendedToday marks a member who came to the guild today.
	/// </summary>
	public void SetData(GuildMemberInfo member, bool attendedToday)
	{
		m_isRequest = false;
		Show(member.UserID, member.ClassID, member.CreatureName, member.Level);
		m_gradeLabel.text = member.GuildMemberGrade.ToString();
		m_contributionLabel.text = member.TotalContributiveness.ToString();
		m_onlineMark.SetActive(member.IsOnline);
		m_attendedMark.SetActive(attendedToday);
		button0.gameObject.SetActive(true);
	}

	public void SetData(GuildAcceptInfo request)
	{
		m_isRequest = true;
		Show(request.UserID, request.ClassID, request.CreatureName, request.Level);
		m_gradeLabel.text = string.Empty;
		m_contributionLabel.text = string.Empty;
		m_onlineMark.SetActive(false);
		m_attendedMark.SetActive(false);
		button0.gameObject.SetActive(false);
	}

	void Show(UserID userID, ClassID classID, string name, Level level)
	{
		m_userID = userID;
		m_classID = classID;
		m_nameLabel.text = name;
		m_level.SetData(level);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == button0.button.gameObject)
		{
			if (ClickCamp != null)
			{
				ClickCamp(m_userID, m_classID);
			}
		}
		else if (target == button1.button.gameObject)
		{
			Action<UserID> click = m_isRequest ? ClickJoiningAccept : ClickChangeGrade;
			if (click != null)
			{
				click(m_userID);
			}
		}
		else if (target == button2.button.gameObject)
		{
			Action<UserID> click = m_isRequest ? ClickJoiningReject : ClickKick;
			if (click != null)
			{
				click(m_userID);
			}
		}
	}
}
