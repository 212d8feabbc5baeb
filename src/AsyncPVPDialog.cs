using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The league battle entry: the player's league, rank, score and winning streak, and the start
/// button, which starts a match with a league ticket.
/// </summary>
public class AsyncPVPDialog : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_leagueIcon;
	public UILabel m_rankLabel;
	public UILabel m_scoreLabel;
	public UILabel m_successiveWinLabel;
	public UIButton m_startButton;
	public UIButton m_shopButton;

	Action<CombatTicketType> m_onStart;
	Action<int> m_onShop;

	public void SetData(RankingLeagueInfo info, Action<CombatTicketType> onStart, Assets.Script.VillageUI villageUI, Action<int> onShop)
	{
		m_onStart = onStart;
		m_onShop = onShop;
		m_leagueIcon.SetTextureName(UIDefines.GetPVPLeagueIcon(info.LeagueClass, info.Ranking));
		m_rankLabel.text = UIDefines.GetPVPLeagueRankShort(info.LeagueClass, info.Ranking);
		m_scoreLabel.text = info.RankScore.ToString();
		m_successiveWinLabel.text = info.SuccessiveWin.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_startButton.gameObject)
		{
			if (m_onStart != null)
			{
				m_onStart(CombatTicketType.NormalTicket);
			}
		}
		else if (target == m_shopButton.gameObject)
		{
			if (m_onShop != null)
			{
				m_onShop(0);
			}
		}
		else
		{
			fadeOutEffect(0f);
		}
	}
}
