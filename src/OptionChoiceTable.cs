using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

/// <summary>The options a player may choose for an item kind, grade and region (see OptionChoiceInfo).</summary>
public static class OptionChoiceTable
{
	private static readonly Dictionary<ItemGradeKey, OptionChoiceInfo> s_infos = new Dictionary<ItemGradeKey, OptionChoiceInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "OptionChoiceTable", s_infos, row => new OptionChoiceInfo(row), info => info.Key);
	}

	public static OptionChoiceInfo Get(ItemType itemType, GradeType grade, int regionID)
	{
		return TableUtil.Find(s_infos, new ItemGradeKey(itemType, grade, regionID));
	}
}
