using Assets.Script.Engine;

/// <summary>A row of OptionChoiceTable: the prefixes (OptionInfos, names split by '|') a player may choose for an item kind, grade and region.</summary>
public class OptionChoiceInfo
{
	public ItemGradeKey Key;
	public DynamicOptionPrefixType[] OptionInfos;

	public OptionChoiceInfo(CSVRow row)
	{
		Key = new ItemGradeKey(row.GetEnum<ItemType>("ItemType"), row.GetEnum<GradeType>("Grade"), row.SafeGetInt("RegionID"));
		OptionInfos = CSVRow.ParseList(row.SafeGetString("OptionInfos"), (string cell, out DynamicOptionPrefixType prefix) => System.Enum.TryParse(cell, true, out prefix)).ToArray();
	}
}
