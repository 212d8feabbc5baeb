using System.Collections.Generic;
using System.IO;

/// <summary>What each level of the items of a region takes and gives (see ItemLevelInfo).</summary>
public static class ItemLevelTable
{
	private static readonly Dictionary<ItemLevelKey, ItemLevelInfo> s_infos = new Dictionary<ItemLevelKey, ItemLevelInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemLevelTable", s_infos, row => new ItemLevelInfo(row), info => info.Key);
	}

	public static ItemLevelInfo GetItemLevelInfo(ItemLevelKey key)
	{
		return TableUtil.Find(s_infos, key);
	}

	/// <summary>The first level of a region at which a level-up may fail and drop a level (0: never).</summary>
	public static int GetFirstLevelDownRate(int regionID)
	{
		return FirstLevel(regionID, info => info.LevelDownRate > 0);
	}

	/// <summary>The first level of a region that needs the second material (0: none does).</summary>
	public static int GetFirstNeedMaterial2Count(int regionID)
	{
		return FirstLevel(regionID, info => info.NeedMaterial2Count > 0);
	}

	private static int FirstLevel(int regionID, System.Func<ItemLevelInfo, bool> match)
	{
		int first = 0;
		foreach (ItemLevelInfo info in s_infos.Values)
		{
			if (info.Key.RegionID == regionID && match(info) && (first == 0 || info.Key.Level < first))
			{
				first = info.Key.Level;
			}
		}
		return first;
	}
}
