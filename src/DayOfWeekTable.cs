/*
 * Loads a CSV of weekday dungeon entries into a static dictionary keyed by weekday, each day
 * keeping its entries in file order. It answers lookups by day, by day and level, by level across
 * days, and by map id. Load appends to the shared dictionary without clearing it, so Clear must
 * run first when reloading or every entry appears twice. DayOfWeekInfo reads each entry's level
 * requirement from MapTable rather than from its own Level field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

/// <summary>
/// One CSV row; all fields are readonly and are set only by the ten-argument constructor.
/// </summary>
public class DayOfWeekInfo
{
	public readonly WeekdayType		Day;
	public readonly int				Level;
	public readonly string			GradeIconURL;
	public readonly int				MapId;
	public readonly string			RewardIcon;
	public readonly int				RewardCount;
	public readonly string			RewardDesc;
	public readonly string	MapName;
	public readonly string	MapDesc;
	public readonly string	PossibleDay;

	public DayOfWeekInfo() { }
	public DayOfWeekInfo(WeekdayType day, int level, string gradeIconUrl, int mapID, string rewardIcon, int rewardCount, string rewardDesc, string mapName, string mapDesc, string possibleDay)
	{
		Day				= day;
		Level			= level;
		GradeIconURL	= gradeIconUrl;
		MapId			= mapID;
		RewardIcon		= rewardIcon;
		RewardCount		= rewardCount;
		RewardDesc		= rewardDesc;
		MapName			= mapName; 
		MapDesc			= mapDesc; 
		PossibleDay		= possibleDay; 
	} 
	   
	/// <summary>
	/// Returns 0 both when MapTable has no entry for MapId and when the entry's ID is
	/// MapID.Invalid, so 0 also means an unknown map.
	/// </summary>
	public int GetInvolvableMinimumLevel()
	{
		MapTable.MapInfo mapInfo = MapTable.Get(new MapID(MapId));
		if (mapInfo == null || mapInfo.ID == MapID.Invalid)
		{
			return 0;
		}

		return mapInfo.RequireLevel;
	}

	public bool CanInvolve(CreatureInfo creatureInfo)
	{
		if (creatureInfo == null)
		{
			return false;
		}

		MapTable.MapInfo mapInfo = MapTable.Get(new MapID(MapId));
		if (mapInfo == null || mapInfo.ID == MapID.Invalid)
		{
			return false;
		}

		// Entry is allowed when the map's RequireLevel is at most the creature's level; a null
		// creature or a missing map gives false.
		return new Level(mapInfo.RequireLevel) <= creatureInfo.Level;
	}
} 

public class DayOfWeekTable
{ 
	/// <summary>
	/// Header names that each CSV row is read by; a column renamed in the file must be renamed here
	/// too.
	/// </summary>
	private const string _DayOfWeek			= "DayOfWeek"; 
	private const string _Level				= "Level"; 
	private const string _GradeIconURL		= "GradeIconURL";
	private const string _MapID				= "MapID";
	private const string _RewardIcon		= "Reward_IconURL";
	private const string _RewardCount		= "Reward_Count";
	private const string _RewardDesc		= "Reward_Desc";
	private const string _MapName			= "MapName";
	private const string _MapDesc			= "MapDesc";
	private const string _PossibleDay		= "PossibleDay";

	public static Dictionary<WeekdayType, List<DayOfWeekInfo>> elements = new Dictionary<WeekdayType, List<DayOfWeekInfo>>();

	public static string[] ColumnNames
	{
		get
		{
			return new[]
				   {
					   _DayOfWeek, 
					   _Level, 
					   _GradeIconURL, 
					   _MapID, 
					   _RewardIcon,
					   _RewardCount,
					   _RewardDesc,
					   _MapName,
					   _MapDesc,
					   _PossibleDay,
				   };
		}
	}

	public static void Load(System.IO.Stream stream)
	{
		CSVData data = CSVLoader.Load(stream, ',');

		foreach (CSVRow row in data)
		{
			// Enum.Parse takes the weekday by its name text and throws on an unknown name;
			// unboxing its result to byte succeeds only when WeekdayType's underlying type is
			// byte.
			WeekdayType day		= (WeekdayType)(byte)Enum.Parse(typeof(WeekdayType), row.GetString(_DayOfWeek));
			int level			= row.GetInt(_Level);
			string gradeIconUrl = row.GetString(_GradeIconURL);
			int mapID 			= row.GetInt(_MapID);
			string rewardIcon	= row.GetString(_RewardIcon);
			int rewardCount		= row.GetInt(_RewardCount);
			string rewardDesc	= row.GetString(_RewardDesc);
			string mapName		= row.GetString(_MapName);
			string mapDesc		= row.GetString(_MapDesc);
			string possibleDay  = row.GetString(_PossibleDay);
			DayOfWeekInfo info	= new DayOfWeekInfo(day, level, gradeIconUrl, mapID, rewardIcon, rewardCount, rewardDesc,
			                                         mapName, mapDesc, possibleDay);
			AddOrRefreshData(day, info);
		}
	}

	private static void AddOrRefreshData(WeekdayType day, DayOfWeekInfo info)
	{
		List<DayOfWeekInfo> infoList;
		if (elements.TryGetValue(day, out infoList))
		{
			infoList.Add(info);
		}
		else
		{
			infoList = new List<DayOfWeekInfo>();
			
			infoList.Add(info);
			elements.Add(day, infoList);
		}
	}
	
	/// <summary>
	/// Returns a fresh array copy of the day's list, or logs an error and returns null when that
	/// day was never loaded.
	/// </summary>
	public static DayOfWeekInfo[] GetInfo(WeekdayType day)
	{
		List<DayOfWeekInfo> infoList;
		if (!elements.TryGetValue(day, out infoList))
		{
			Debug.LogError(string.Format("[DayOfWeekTable] {0} is not exist", day));
			return null;
		}

		return infoList.ToArray();
	}

	/// <summary>
	/// Returns the first entry of that day whose Level matches, or null if the day or the level is
	/// absent.
	/// </summary>
	public static DayOfWeekInfo GetInfo(WeekdayType type, int level)
	{
		List<DayOfWeekInfo> infoList;
		if (!elements.TryGetValue(type, out infoList))
		{
			return null;
		}

		for (int i=0; i < infoList.Count; ++i)
		{
			if (level == infoList[i].Level)
			{
				return infoList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Takes at most one entry per day, the first match, in dictionary enumeration order; returns
	/// an empty array, not null, when nothing matches.
	/// </summary>
	public static DayOfWeekInfo[] GetInfo(int level)
	{
		var elementList = new List<DayOfWeekInfo>();

		foreach (var infoList in elements)
		{
			for (int i=0; i < infoList.Value.Count; ++i)
			{
				if (infoList.Value[i].Level == level)
				{
					elementList.Add(infoList.Value[i]);
					break;
				}
			}
		}

		return elementList.ToArray();
	}

	public static void Clear()
	{
		elements.Clear();
	}

	/// <summary>
	/// Scans every day's list and returns the first entry whose MapId equals the raw map id, or
	/// null.
	/// </summary>
	public static DayOfWeekInfo GetInfo(MapID mapId)
	{
		foreach (var infoList in elements)
		{
			for (int i=0; i < infoList.Value.Count; ++i)
			{
				DayOfWeekInfo info = infoList.Value[i];
				if (mapId.RawValue == info.MapId)
				{
					return info;
				}
			}
		}

		return null;
	}
}
