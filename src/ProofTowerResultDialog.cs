using System;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

/// <summary>
/// The end of a proof tower run: won or lost, the time taken, the gold earned and the rewards.
/// Closing it runs OnExit.
/// </summary>
public class ProofTowerResultDialog : DialogComponent
{
	public GameObject m_winObject;
	public GameObject m_loseObject;
	public UILabel m_playTimeLabel;
	public UILabel m_goldLabel;
	public RewardItemRenderer[] m_rewardRenderers;

	public Action OnExit;

	public void SetData(bool isWin, string playTime, long totalGold, GachaResult[] gachaResults)
	{
		m_winObject.SetActive(isWin);
		m_loseObject.SetActive(!isWin);
		m_playTimeLabel.text = playTime;
		m_goldLabel.text = Util.GetCurrencyFormat(totalGold);
		for (int i = 0; i < m_rewardRenderers.Length; i++)
		{
			bool shown = gachaResults != null && i < gachaResults.Length;
			m_rewardRenderers[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_rewardRenderers[i].SetData(gachaResults[i]);
			}
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (OnExit != null)
		{
			OnExit();
		}
		fadeOutEffect(0f);
	}
}
