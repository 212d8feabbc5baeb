/// <summary>The key of ItemLevelTable: a level of the items of a region.</summary>
public struct ItemLevelKey
{
	public int RegionID;
	public int Level;

	public ItemLevelKey(int regionID, int level)
	{
		RegionID = regionID;
		Level = level;
	}
}
