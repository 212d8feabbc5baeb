using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Picks the level of a day-of-the-week dungeon; the day, the level and the tickets go to the
/// dungeon event.
/// </summary>
public class DayChoiceDialog : DialogComponent
{
	public UIButton[] m_levelButtons;
	public UILabel m_ticketCountLabel;
	public UIButton m_shopButton;

	Action<WeekdayType, int, int> m_onDayDungeon;
	Action<int> m_onShopCreate;
	WeekdayType m_dayType;
	int m_ticketCount;

	public void SetData(Action<WeekdayType, int, int> onDayDungeon, Action<int> onShopCreate, WeekdayType dayType, int ticketCount)
	{
		m_onDayDungeon = onDayDungeon;
		m_onShopCreate = onShopCreate;
		m_dayType = dayType;
		m_ticketCount = ticketCount;
		m_ticketCountLabel.text = ticketCount.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (m_onShopCreate != null)
			{
				m_onShopCreate(0);
			}
			return;
		}
		for (int i = 0; i < m_levelButtons.Length; i++)
		{
			if (target == m_levelButtons[i].gameObject && m_onDayDungeon != null)
			{
				m_onDayDungeon(m_dayType, i, m_ticketCount);
			}
		}
	}
}
