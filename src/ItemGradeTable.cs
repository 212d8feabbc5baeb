using System.Collections.Generic;
using System.IO;

/// <summary>What it takes to raise an item kind of a grade and region (see ItemGradeInfo).</summary>
public static class ItemGradeTable
{
	private static readonly Dictionary<ItemGradeKey, ItemGradeInfo> s_infos = new Dictionary<ItemGradeKey, ItemGradeInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemGradeTable", s_infos, row => new ItemGradeInfo(row), info => info.Key);
	}

	public static ItemGradeInfo GetGradeInfo(ItemGradeKey key)
	{
		return TableUtil.Find(s_infos, key);
	}
}
