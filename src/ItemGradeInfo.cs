using Assets.Script.Engine;

/// <summary>
/// A row of ItemGradeTable: columns ItemType, Grade, RegionID, the gems of the option and value
/// changes and NeedUpgradeExp (the experience to raise an item of the kind to the next grade).
/// </summary>
public class ItemGradeInfo
{
	public ItemGradeKey Key;
	public int Need_SelectOptionChangeGem;
	public int Need_GroupOptionChangeGem;
	public int Need_ValueChangeGem;
	private readonly int m_needUpgradeExp;

	public ItemGradeInfo(CSVRow row)
	{
		Key = new ItemGradeKey(row.GetEnum<ItemType>("ItemType"), row.GetEnum<GradeType>("Grade"), row.SafeGetInt("RegionID"));
		Need_SelectOptionChangeGem = row.SafeGetInt("Need_SelectOptionChangeGem");
		Need_GroupOptionChangeGem = row.SafeGetInt("Need_GroupOptionChangeGem");
		Need_ValueChangeGem = row.SafeGetInt("Need_ValueChangeGem");
		m_needUpgradeExp = row.SafeGetInt("NeedUpgradeExp");
	}

	/// <summary>The experience to the next grade; pets need their own (PetGradeTable).</summary>
	public int NeedUpgradeExp(ItemType type)
	{
		return type == ItemType.Pet ? PetGradeTable.GetExp(Key.ItemGrade) : m_needUpgradeExp;
	}
}
