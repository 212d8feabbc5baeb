/*
 * Fills both sides of the match-up. The league icon and short rank text are built from league and
 * rank through UIDefines. The shorter SetData passes an empty time. SetCreatureInfo later replaces
 * the names with those of the loaded creatures, and a null creature keeps its side's old name.
 * CountDownShow can be called again as the count drops. Button clicks go to OnReady, OnExit or
 * OnChangePlayer, and the dialog does not close itself.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The match-up before a league battle: both players' leagues, ranks, winning streaks and names,
/// the wait and count down, and the ready, exit and change-opponent buttons.
/// </summary>
public class PVPWaitingDialog : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_myLeagueIcon;
	public UILabel m_myRankLabel;
	public UILabel m_myWinLabel;
	public UILabel m_myNameLabel;
	public UITextureLoaderFromAssetBundle m_enemyLeagueIcon;
	public UILabel m_enemyRankLabel;
	public UILabel m_enemyWinLabel;
	public UILabel m_enemyNameLabel;
	public UILabel m_waitingLabel;
	public UILabel m_timeLabel;
	public UILabel m_countDownLabel;
	public UIButton m_readyButton;
	public UIButton m_exitButton;
	public UIButton m_changeButton;

	public Action OnReady;
	public Action OnExit;
	public Action OnChangePlayer;

	public void SetData(int myPVPLeague, int myRank, int mySuccessiveWin, CreatureInfo myInfo, int enemyPVPLeague, int enemyRank, int enemySuccessiveWin, CreatureInfo enemyInfo, string waitingStr, int countDown)
	{
		// Same as the full overload with the time label left empty.
		SetData(myPVPLeague, myRank, mySuccessiveWin, myInfo, enemyPVPLeague, enemyRank, enemySuccessiveWin, enemyInfo, string.Empty, waitingStr, countDown);
	}

	public void SetData(int myPVPLeague, int myRank, int mySuccessiveWin, CreatureInfo myInfo, int enemyPVPLeague, int enemyRank, int enemySuccessiveWin, CreatureInfo enemyInfo, string time, string waitingStr, int countDown)
	{
		m_myLeagueIcon.SetTextureName(UIDefines.GetPVPLeagueIcon(myPVPLeague, myRank));
		m_myRankLabel.text = UIDefines.GetPVPLeagueRankShort(myPVPLeague, myRank);
		m_myWinLabel.text = mySuccessiveWin.ToString();
		// A null info leaves the name blank until SetCreatureInfo fills it.
		m_myNameLabel.text = myInfo != null ? myInfo.CreatureName : string.Empty;
		m_enemyLeagueIcon.SetTextureName(UIDefines.GetPVPLeagueIcon(enemyPVPLeague, enemyRank));
		m_enemyRankLabel.text = UIDefines.GetPVPLeagueRankShort(enemyPVPLeague, enemyRank);
		m_enemyWinLabel.text = enemySuccessiveWin.ToString();
		m_enemyNameLabel.text = enemyInfo != null ? enemyInfo.CreatureName : string.Empty;
		m_timeLabel.text = time;
		m_waitingLabel.text = waitingStr;
		CountDownShow(countDown);
	}

	/// <summary>
	/// Shows the players' characters' names once they are loaded.
	/// </summary>
	public void SetCreatureInfo(CreatureScript myCreature, CreatureScript enemyCreature)
	{
		if (myCreature != null)
		{
			m_myNameLabel.text = myCreature.Name;
		}
		if (enemyCreature != null)
		{
			m_enemyNameLabel.text = enemyCreature.Name;
		}
	}

	/// <summary>
	/// Shows the count down; 0 or less hides it.
	/// </summary>
	public void CountDownShow(int value)
	{
		m_countDownLabel.gameObject.SetActive(value > 0);
		// The text is set even when hidden, so a value of 0 writes "0" into an inactive label.
		m_countDownLabel.text = value.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		// Any other target, or a callback left unassigned, does nothing.
		Action action = target == m_readyButton.gameObject ? OnReady : target == m_exitButton.gameObject ? OnExit : target == m_changeButton.gameObject ? OnChangePlayer : null;
		if (action != null)
		{
			action();
		}
	}
}
