using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Shows what a day-of-the-week dungeon rewards: the panel of that day.
/// </summary>
public class DayRewardPopupDialog : CloseOnClickDialog
{
	/// <summary>
	/// One reward panel a day, Sunday first.
	/// </summary>
	public GameObject[] m_dayRewards;

	public void SetData(WeekdayType weekDayType)
	{
		for (int i = 0; i < m_dayRewards.Length; i++)
		{
			m_dayRewards[i].SetActive(i == (int)weekDayType);
		}
	}
}
