using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The entry of the elite raid: the player's raid tickets, rank and score (the elite raid info
/// held), the blessings and the start button, which hands them with the raid map (m_mapID) to
/// OnStartActionEvent; it needs a ticket.
/// </summary>
public class EliteRaidDialog : DialogComponent
{
	public int m_mapID;
	public StageBlessSelector m_stageBlessSelector;
	public UILabel m_ticketCountLabel;
	public UILabel m_rankLabel;
	public UILabel m_scoreLabel;
	public UIButton m_startButton;
	public UIButton m_shopButton;

	public CreateRoomDialog.StartAction OnStartActionEvent;
	public Action<int> OnCreateShop;

	protected override void Start()
	{
		base.Start();
		CoopEliteBattleInfoConfirmPacket info = Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData;
		m_ticketCountLabel.text = info.TicketCount.ToString();
		m_rankLabel.text = info.Ranking + "/" + info.TotalUserCount;
		m_scoreLabel.text = info.RankScore.ToString();
		m_startButton.isEnabled = info.TicketCount > 0;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_startButton.gameObject)
		{
			if (OnStartActionEvent != null)
			{
				OnStartActionEvent(m_stageBlessSelector.IsSelected(0), m_stageBlessSelector.IsSelected(1),
					m_stageBlessSelector.IsSelected(2), m_stageBlessSelector.IsSelected(3), new MapID(m_mapID));
			}
		}
		else if (target == m_shopButton.gameObject)
		{
			if (OnCreateShop != null)
			{
				OnCreateShop(0);
			}
		}
		else
		{
			fadeOutEffect(0f);
		}
	}
}
