using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Lists the day-of-the-week dungeons open today (Everyday: the gold dungeon) with their entry
/// counts; a click on one asks for its level choice (day and count).
/// </summary>
public class DayModeSelectDialog : DialogComponent
{
	public UIButton[] m_dayButtons;
	public UILabel[] m_countLabels;
	public UIButton m_shopButton;

	public Action<int> OnShopCreate;

	WeekdayDungeonInfo[] m_infos;
	Action<WeekdayType, int> m_onChoice;

	/// <summary>
	/// One button for each dungeon in infos; openType is the tab the dialog opens on.
	/// </summary>
	public void SetData(WeekdayDungeonInfo[] infos, Action<WeekdayType, int> onCreateChoiceDialog, int openType)
	{
		m_infos = infos;
		m_onChoice = onCreateChoiceDialog;
		for (int i = 0; i < m_dayButtons.Length; i++)
		{
			bool shown = i < infos.Length;
			m_dayButtons[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_countLabels[i].text = infos[i].WeekdayType + " " + infos[i].Count;
			}
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (OnShopCreate != null)
			{
				OnShopCreate(0);
			}
			return;
		}
		for (int i = 0; i < m_dayButtons.Length && i < m_infos.Length; i++)
		{
			if (target == m_dayButtons[i].gameObject && m_onChoice != null)
			{
				m_onChoice(m_infos[i].WeekdayType, m_infos[i].Count);
			}
		}
	}
}
