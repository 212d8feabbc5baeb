using Assets.Script.Engine;

/// <summary>The key of ItemGradeTable: an item kind at a grade in a region.</summary>
public struct ItemGradeKey
{
	public ItemType ItemType;
	public GradeType ItemGrade;
	public int RegionID;

	public ItemGradeKey(ItemType itemType, GradeType itemGrade, int regionID)
	{
		ItemType = itemType;
		ItemGrade = itemGrade;
		RegionID = regionID;
	}
}
