/*
 * Shows one guild row and forwards its button clicks. Each SetData overload fills the shared
 * labels through Show and shows either the join button or the cancel button. Show keeps the guild
 * ID and name, and the recommended-guild overload also keeps the prove method, so a later click
 * reports that guild. OnButtonClick compares the clicked object with the join and cancel buttons.
 * Any other target goes to ClickGuildInfoButton.
 */
using System;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// One guild in the guild lists: a recommended guild (info and join buttons) or a guild the player
/// asked to join (info and cancel buttons).
/// </summary>
public class GuildItemRenderer : MonoBehaviour
{
	public UILabel m_nameLabel;
	public UILabel m_leaderLabel;
	public UILabel m_memberCountLabel;
	public UILabel m_recommendLabel;
	public LevelBackground m_leaderLevel;
	public UIButton m_infoButton;
	public UIButton m_joinButton;
	public UIButton m_joinCancelButton;

	/// <summary>
	/// Set by the owning list; a callback left null makes its button do nothing.
	/// </summary>
	public Action<GuildID> ClickGuildInfoButton;
	public Action<GuildID, GuildProveMethod, string> ClickGuildJoinButton;
	public Action<GuildID> ClickGuildJoinCancelButton;

	GuildID m_guildID;
	GuildProveMethod m_proveMethod;
	string m_guildName;

	public void SetData(GuildRandomInfo info)
	{
		Show(info.GuildID, info.GuildName, info.LeaderCreatureName, info.LeaderLevel, info.GuildUserCount);
		m_proveMethod = info.GuildProveMethod;
		m_recommendLabel.text = info.GuildRecommend;
		m_joinButton.gameObject.SetActive(true);
		// The cancel button is hidden here, and the next overload does the reverse.
		m_joinCancelButton.gameObject.SetActive(false);
	}

	public void SetData(GuildJoinInfo info)
	{
		Show(info.GuildID, info.GuildName, info.LeaderCreatureName, info.LeaderLevel, info.GuildUserCount);
		// A join request has no recommendation text, so the label is cleared rather than left from
		// a reused row.
		m_recommendLabel.text = string.Empty;
		m_joinButton.gameObject.SetActive(false);
		m_joinCancelButton.gameObject.SetActive(true);
	}

	void Show(GuildID guildID, string guildName, string leaderName, Level leaderLevel, int memberCount)
	{
		m_guildID = guildID;
		m_guildName = guildName;
		m_nameLabel.text = guildName;
		m_leaderLabel.text = leaderName;
		m_leaderLevel.SetData(leaderLevel);
		m_memberCountLabel.text = memberCount.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_joinButton.gameObject)
		{
			if (ClickGuildJoinButton != null)
			{
				ClickGuildJoinButton(m_guildID, m_proveMethod, m_guildName);
			}
		}
		else if (target == m_joinCancelButton.gameObject)
		{
			if (ClickGuildJoinCancelButton != null)
			{
				ClickGuildJoinCancelButton(m_guildID);
			}
		}
		else if (ClickGuildInfoButton != null)
		{
			ClickGuildInfoButton(m_guildID);
		}
	}
}
