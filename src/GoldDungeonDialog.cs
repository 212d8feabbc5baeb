using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The entry of the gold dungeon at one level: the tickets left, the blessings and the start
/// button. Its maps run on from m_firstMapID, one a level (DayDungeonDialog numbers them by day).
/// </summary>
public class GoldDungeonDialog : DialogComponent
{
	public int m_firstMapID;
	public UILabel m_levelLabel;
	public UILabel m_ticketCountLabel;
	public StageBlessSelector m_stageBlessSelector;
	public UIButton m_startButton;
	public UIButton m_shopButton;

	CreateRoomDialog.StartAction m_onStart;
	Action<int> m_onShopCreate;
	protected MapID m_mapID;
	int m_ticketCount;

	public virtual void SetData(CreateRoomDialog.StartAction onStart, Action<int> onShopCreate, WeekdayType dayType, int level, int ticketCount)
	{
		m_onStart = onStart;
		m_onShopCreate = onShopCreate;
		m_ticketCount = ticketCount;
		m_mapID = new MapID(m_firstMapID + level);
		m_levelLabel.text = (level + 1).ToString();
		m_ticketCountLabel.text = ticketCount.ToString();
		m_startButton.isEnabled = ticketCount > 0;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_startButton.gameObject)
		{
			if (m_onStart != null && m_ticketCount > 0)
			{
				m_onStart(m_stageBlessSelector.IsSelected(0), m_stageBlessSelector.IsSelected(1),
					m_stageBlessSelector.IsSelected(2), m_stageBlessSelector.IsSelected(3), m_mapID, CombatTicketType.NormalTicket);
			}
		}
		else if (target == m_shopButton.gameObject)
		{
			if (m_onShopCreate != null)
			{
				m_onShopCreate(0);
			}
		}
		else
		{
			fadeOutEffect(0f);
		}
	}
}
