/*
 * Holds one EliteStageInfo per CSV row, keyed by the MapID's raw value through TableUtil. Get
 * looks up by that same raw value. The constructor turns each non-negative group in
 * RewardItemGroups into Item gacha data.
 */
using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;

/// <summary>The elite stages by map (see EliteStageInfo).</summary>
public static class EliteStageTable
{
	public class EliteStageInfo
	{
		public MapID MapID;
		/// <summary>The rewards shown: item groups (RewardItemGroups, split by '|').</summary>
		public GachaData[] RewardDatas;

		public EliteStageInfo(CSVRow row)
		{
			MapID = new MapID(row.GetInt("MapID"));
			System.Collections.Generic.List<GachaData> rewards = new System.Collections.Generic.List<GachaData>();
			foreach (int group in ItemInfo.ParseIDs(row.SafeGetString("RewardItemGroups")))
			{
				// A negative group adds no reward, so a row listing "3|-1|5" ends up with two.
				if (group >= 0)
				{
					rewards.Add(new GachaData { gachaType = Assets.Script.Engine.GachaType.Item, itemGroupIndex = group });
				}
			}
			RewardDatas = rewards.ToArray();
		}
	}

	private static readonly Dictionary<int, EliteStageInfo> s_infos = new Dictionary<int, EliteStageInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "EliteStageTable", s_infos, row => new EliteStageInfo(row), info => info.MapID.RawValue);
	}

	public static EliteStageInfo Get(MapID mapID)
	{
		return TableUtil.Find(s_infos, mapID.RawValue);
	}
}
