using System;
using ServerLibrary.Packets;

/// <summary>
/// The entry of a day-of-the-week dungeon at one level, as the gold dungeon's with the day shown.
/// The maps of the days run on from m_firstMapID, m_levelCount levels a day.
/// </summary>
public class DayDungeonDialog : GoldDungeonDialog
{
	public int m_levelCount = 1;
	public UILabel m_dayLabel;

	public override void SetData(CreateRoomDialog.StartAction onStart, Action<int> onShopCreate, WeekdayType dayType, int level, int ticketCount)
	{
		base.SetData(onStart, onShopCreate, dayType, level, ticketCount);
		m_mapID = new MapID(m_firstMapID + (int)dayType * m_levelCount + level);
		m_dayLabel.text = dayType.ToString();
	}
}
