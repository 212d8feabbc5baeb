using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The result screen of party, tower and league battles: the outcome, the time, what was won
/// and, for parties, each member's share of the damage. Its exit button calls OnExit.
/// </summary>
public class PVPResultScene : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_playTimeLabel;
	public UILabel m_rewardLabel;
	public UILabel m_rankLabel;

	public Action OnExit;

	private void SetLabel(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}

	/// <summary>A party battle: title, time, level and experience won, gold, rewards and the damage ranking.</summary>
	public void SetData(bool isWin, string title, string playTime, Level level, Exp levelUpExp, Gold totalGold,
		GachaResult[] rewardGachaResults, MultiBattleRewardData[] ranks, InventoryItem[] items)
	{
		SetLabel(m_titleLabel, title);
		SetLabel(m_playTimeLabel, playTime);
		SetLabel(m_rewardLabel, string.Format("Lv.{0} +{1} EXP  {2} G", level.RawValue, levelUpExp.m_value, totalGold.RawValue));
		SetLabel(m_rankLabel, ranks != null ? ranks.Length.ToString() : string.Empty);
	}

	/// <summary>A tower climb: the tower level, the floors cleared, the honor won and the reward.</summary>
	public void SetData(bool isWin, int towerLevel, int clearedFloor, int rewardHonorPoint, GachaResult reward, string playTime)
	{
		SetLabel(m_titleLabel, string.Format("{0} - {1}F", towerLevel, clearedFloor));
		SetLabel(m_playTimeLabel, playTime);
		SetLabel(m_rewardLabel, rewardHonorPoint.ToString());
	}

	/// <summary>A league match: the league and rank before and after, the win streak, the time and the honor won.</summary>
	public void SetData(bool isWin, string title, int myLeagueClass, int oldRank, int newRank, long rankScoreOffset, int successiveWin,
		string time, int honorPoint, int currentLeagueClass, CreatureInfo enemyInfo)
	{
		SetLabel(m_titleLabel, title);
		SetLabel(m_playTimeLabel, time);
		SetLabel(m_rewardLabel, honorPoint.ToString());
		SetLabel(m_rankLabel, string.Format("{0} -> {1} ({2:+#;-#;0})", oldRank, newRank, rankScoreOffset));
	}

	/// <summary>The screen closes and OnExit runs.</summary>
	public void Exit()
	{
		gameObject.SetActive(false);
		if (OnExit != null)
			OnExit();
	}
}
