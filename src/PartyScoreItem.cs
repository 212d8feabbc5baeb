/*
 * Draws one score row: rank, shortened name, kill and score text, a background and label gradients
 * that mark the local player, and in guild battles the creature's guild emblem. onSetDeed toggles
 * a dark overlay for a dead member.
 */
using UnityEngine;
using Assets.Script.Engine;


public class PartyScoreItem : MonoBehaviour
{
	public UILabel m_rankLabel;
	public UILabel m_nameLabel;
	public UILabel m_killLabel;
	public UILabel m_countLabel;
	public UISprite m_progressBar;
	public GameObject m_blackSprite;
	// 길드
	public UISprite m_guildFlagBg;
    public UISprite m_guildFlagMark;
	public UISprite m_guildFlagLine;

	// 내 자신 캐릭터
	Color m_gradientTopMyself= new Color(1.0f, 0.9568f, 0.3764f);
	Color m_gradientBottomMyself = new Color(1.0f, 0.596f, 0.0f);

	// 다른 플레이어
	Color m_gradientTopOther = new Color(1.0f, 1.0f, 1.0f);
	Color m_gradientBottomOther = new Color(0.7019f, 0.7019f, 0.7019f);

	public void onSetData( string rank, int kill, long score, ServerLibrary.Packets.CreatureInfo creatureInfo )
	{
		m_rankLabel.text = rank;
		// Names longer than six characters are cut to six plus "...", so Warrior123 becomes
		// Warrio....
		m_nameLabel.text = creatureInfo.CreatureName.Length>6?creatureInfo.CreatureName.Substring(0, 6)+"...":creatureInfo.CreatureName;
		m_killLabel.text = kill + UIStringDatas.GetStringData(UIStringDatas.StringData.KillNotice);
		m_countLabel.text = score + UIStringDatas.GetStringData(UIStringDatas.StringData.ScoreNotice);

		// The local player is recognised by comparing NetIDs with the engine's Player.
		bool isMySelf = Assets.Script.Engine.Engine.Instance.Player.NetID == creatureInfo.NetID ? true : false;

		m_progressBar.spriteName = isMySelf?"Raid_Ranking_bg02":"Raid_Ranking_bg";

		// Emblem sprites are set only in guild battles, so in other modes they keep whatever they
		// showed before.
		if ( Assets.Script.Engine.Engine.Instance.CombatType == CombatType.GuildBattle )
		{
            m_guildFlagMark.spriteName = GuildFlagMainMarkTable.GetGuildFlagMainMarkInfo(creatureInfo.GuildEmblemMiniInfo.MainIndex).IconName;
            m_guildFlagMark.color = Util.IntToColor(creatureInfo.GuildEmblemMiniInfo.MainColor);
			m_guildFlagBg.color = Util.IntToColor(creatureInfo.GuildEmblemMiniInfo.BaseInnerColor);
			m_guildFlagLine.color = Util.IntToColor(creatureInfo.GuildEmblemMiniInfo.BaseOutterColor);
		}

		// Rank, name and score labels switch gradient pairs; the kill label is not changed here.
		m_rankLabel.gradientTop = isMySelf ? m_gradientTopMyself : m_gradientTopOther;
		m_rankLabel.gradientBottom = isMySelf ? m_gradientBottomMyself : m_gradientBottomOther;

		m_nameLabel.gradientTop = isMySelf ? m_gradientTopMyself : m_gradientTopOther;
		m_nameLabel.gradientBottom = isMySelf ? m_gradientBottomMyself : m_gradientBottomOther;

		m_countLabel.gradientTop = isMySelf ? m_gradientTopMyself : m_gradientTopOther;
		m_countLabel.gradientBottom = isMySelf ? m_gradientBottomMyself : m_gradientBottomOther;
	}

	public void onSetDeed( bool deedChk )
	{
		m_blackSprite.SetActive(deedChk);
	}
}
