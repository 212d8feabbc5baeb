using System;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// One row of the guild battle rankings: a guild (a click shows the guild) or a member with their
/// contribution (a click shows the character).
/// </summary>
public class GuildRankingRenderer : MonoBehaviour
{
	public UILabel m_rankingLabel;
	public UILabel m_nameLabel;
	public UILabel m_scoreLabel;

	Action m_onClick;

	public void SetData(GuildRankingInfo info, int ranking, Action<GuildID> onGuildInfo)
	{
		m_rankingLabel.text = ranking.ToString();
		m_nameLabel.text = info.GuildName;
		m_scoreLabel.text = info.RankScore.ToString();
		m_onClick = () => onGuildInfo(info.GuildID);
	}

	public void SetData(GuildMemberInfo info, int ranking, int contribution, Action<UserID, ClassID> onShowInfo)
	{
		m_rankingLabel.text = ranking.ToString();
		m_nameLabel.text = info.CreatureName;
		m_scoreLabel.text = contribution.ToString();
		m_onClick = () => onShowInfo(info.UserID, info.ClassID);
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClick != null)
		{
			m_onClick();
		}
	}
}
