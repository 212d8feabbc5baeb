/*
 * Loads two CSV tables into static dictionaries and answers lookups on them. Load groups
 * attendance rows by Attend_ID into lists of per-day rewards. EventAttendLoad turns each event row
 * into up to fourteen Type/Value reward pairs plus a title record, stored under the same
 * EventRewardID in two parallel dictionaries. Loading again without Clear appends duplicate days
 * to the attendance lists and throws on repeated event IDs.
 */
using System;
using System.Collections.Generic;
using System.IO;

public static class AttendTable
{
	private const string _AttendID	= "Attend_ID";
	private const string _Day	= "Day";
	private const string _Type	= "Type";
	private const string _Value	= "Value";
	
	private const string _EventRewardID = "EventRewardID";
	private const string _Title	= "Title";
	private const string _SubTitle	= "SubTitle";
	private const string _BackGroundURL	= "Background_URL";
	
	private const string _PurchaseType = "Type";
	private const string _PurchaseValue = "Value";
	
	private const int EVENT_ATTEND_LIMIT = 14;

	/// <summary>
	/// Rows sharing an Attend_ID are appended in file order, so a list holds one entry per row, not
	/// one per distinct day.
	/// </summary>
	private static readonly Dictionary<int, List<AttendInfo>>   m_infos = new Dictionary<int, List<AttendInfo>>();
	private static readonly Dictionary<int, EventAttendInfo[]>	m_eventInfos = new Dictionary<int, EventAttendInfo[]>();
	private static readonly Dictionary<int, EventAttendTitleInfo>	m_eventTitles = new Dictionary<int, EventAttendTitleInfo>();
	
	/// <summary>
	/// Both properties build a new array on each call, so callers may change the result freely.
	/// </summary>
	public static string[] AttendColumnName { get { return new string[] { _AttendID, _Day, _Type, _Value }; } }
	public static string[] EventColumnName { get { return new string[] { _EventRewardID, _Title, _SubTitle, _BackGroundURL, _PurchaseType, _PurchaseValue }; } }

	public static void Load(Stream stream)
	{
		CSVData csv = CSVLoader.Load(stream);

		for( int i = 0; i < csv.RowCount; i++ )
		{
			CSVRow row = csv.GetRow(i);
			int attendID = row.GetInt(_AttendID);
			int day = row.GetInt(_Day);
			List<AttendInfo> outList = new List<AttendInfo>();

			AttendInfo info = new AttendInfo(day, row.GetEnum<ProductType>(_Type), row.GetInt(_Value));

			if( !m_infos.TryGetValue(attendID, out outList))
			{
				outList = new List<AttendInfo>();
				outList.Add(info);
				m_infos.Add(attendID, outList);
			}
			else
			{
				outList.Add(info);
			}
		}
	}

	public static AttendInfo GetInfo(int attendID, int day)
	{
		List<AttendInfo> list;

		// Returns null both when the ID is unknown, which is logged, and when the ID exists but
		// has no entry for that day. If a day appears twice, the first loaded row wins.
		if(m_infos.TryGetValue(attendID, out list) == false) { Util.EditorDebugModeLog("Can not Find AttendInfo : " + attendID); return null; }

		for(int i=0; i<list.Count; ++i)
		{
			if(list[i].m_day == day)
			{	return list[i];			}
		}

		return null;
	}

	public static EventAttendInfo[] GetEventInfos(int eventType)
	{
		// Uses the indexer, so an unknown event ID throws KeyNotFoundException instead of
		// returning null.
		return m_eventInfos[eventType];
	}
	
	public static EventAttendTitleInfo GetEventInfoTitle(int id)
	{
		// An unknown ID throws KeyNotFoundException here as well.
		return m_eventTitles[id];
	}
	public static void EventAttendLoad(MemoryStream stream)
	{
		CSVData csv = CSVLoader.Load(stream);

		for( int i = 0; i < csv.RowCount; i++ )
		{
			CSVRow row = csv.GetRow(i);
			int eventAttendID = row.GetInt(_EventRewardID);

			List<EventAttendInfo> info = new List<EventAttendInfo>();

			// Slots are numbered from 1: j = 0 reads Type1 and Value1, and j = 13 reads Type14 and
			// Value14. A slot whose Type cell does not parse as a ProductType is skipped and its
			// Value is never read. The array therefore holds only the filled slots, in slot order;
			// for example, Type1 and Type3 filled gives two entries.
			for(int j = 0; j < EVENT_ATTEND_LIMIT; j++)
			{
				bool success = false;
				string _EventType = "Type" +(j+1).ToString();
				ProductType val = row.SafeGetEnum(_EventType, ProductType.AccessoriesSelect, out success);
				if(!success)
					continue;
				int _EventValue = row.GetInt("Value"+(j+1).ToString());
				EventAttendInfo attendInfo = new EventAttendInfo(val, _EventValue);
				info.Add(attendInfo );	
			}

			EventAttendInfo[] resultInfo = info.ToArray();

			EventAttendTitleInfo attendTitleInfo = new EventAttendTitleInfo(row.GetString(_Title), row.GetString(_SubTitle), row.GetString(_BackGroundURL));

			// Both Adds use one key, so an ID repeated in the file throws at the first of them.
			m_eventInfos.Add(eventAttendID, resultInfo);
			m_eventTitles.Add(eventAttendID, attendTitleInfo);
		}
	}

	public static void Clear()
	{
		m_infos.Clear();
		m_eventInfos.Clear();
		m_eventTitles.Clear();
	}
}
