using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

/// <summary>
/// Descriptions of the option groups an item kind, grade and region may roll with a prefix
/// (see Info).
/// </summary>
public static class OptionDescriptionTable
{
	public class Info
	{
		public ItemGradeKey Key;
		public DynamicOptionPrefixType Prefix;
		public string Desc;

		public Info(CSVRow row)
		{
			Key = new ItemGradeKey(row.GetEnum<ItemType>("ItemType"), row.GetEnum<GradeType>("Grade"), row.SafeGetInt("RegionID"));
			Prefix = row.GetEnum<DynamicOptionPrefixType>("Prefix");
			Desc = row.SafeGetString("Desc");
		}
	}

	private static readonly List<Info> s_infos = new List<Info>();

	public static void Load(Stream stream)
	{
		s_infos.Clear();
		s_infos.AddRange(TableUtil.LoadList(stream, row => new Info(row)));
	}

	public static Info Get(ItemType itemType, GradeType grade, int regionID, DynamicOptionPrefixType prefix)
	{
		ItemGradeKey key = new ItemGradeKey(itemType, grade, regionID);
		return s_infos.Find(info => info.Key.Equals(key) && info.Prefix == prefix);
	}
}
