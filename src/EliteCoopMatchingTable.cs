/*
 * Keeps each map's matching windows as two parallel lists of time strings. Load clears both
 * dictionaries, then appends each row's StartTime and EndTime to its map's lists, so entry i of
 * both lists comes from the same row, and a repeated MapID adds another window. A map not in the
 * table has a count of 0 and gets new empty lists.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// When the elite raids match players: time windows by map, columns MapID, StartTime and
/// EndTime (times of day, "HH:mm").
/// </summary>
public static class EliteCoopMatchingTable
{
	private static readonly Dictionary<int, List<string>> s_startTimes = new Dictionary<int, List<string>>();
	private static readonly Dictionary<int, List<string>> s_endTimes = new Dictionary<int, List<string>>();

	public static void Load(Stream stream)
	{
		s_startTimes.Clear();
		s_endTimes.Clear();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			CSVRow row = data.GetRow(i);
			int mapID = row.GetInt("MapID");
			// Both dictionaries get the key together, so a map in s_startTimes is never missing
			// from s_endTimes.
			if (!s_startTimes.ContainsKey(mapID))
			{
				s_startTimes.Add(mapID, new List<string>());
				s_endTimes.Add(mapID, new List<string>());
			}
			s_startTimes[mapID].Add(row.GetString("StartTime"));
			s_endTimes[mapID].Add(row.GetString("EndTime"));
		}
	}

	public static int GetTimeCount(int mapID)
	{
		List<string> times;
		return s_startTimes.TryGetValue(mapID, out times) ? times.Count : 0;
	}

	public static List<string> GetStartTimesByMapID(int mapID)
	{
		List<string> times;
		// Returns the stored list itself, so a caller that changes it changes the table; an
		// unknown map gets a new empty list each time.
		return s_startTimes.TryGetValue(mapID, out times) ? times : new List<string>();
	}

	public static List<string> GetEndTimesByMapID(int mapID)
	{
		List<string> times;
		return s_endTimes.TryGetValue(mapID, out times) ? times : new List<string>();
	}
}
