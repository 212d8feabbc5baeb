using ServerLibrary.Packets;

/// <summary>
/// A row of ItemLevelTable: columns RegionID, Level, NeedLevelupGold, NeedMaterial1Count,
/// NeedMaterial2Count, NeedMaterial2StackItemID, the success rates (in ten-thousandths:
/// SuccessRate, BlessSuccessRate, and W_ for weapons), LevelDownRate, KingdomStoneExp and
/// ValueRate (the part of an item's value that the level adds, in ten-thousandths).
/// </summary>
public class ItemLevelInfo
{
	public ItemLevelKey Key;
	public int NeedLevelupGold;
	public int NeedMaterial1Count;
	public int NeedMaterial2Count;
	public int NeedMaterial2StackItemID;
	public int SuccessRate;
	public int BlessSuccessRate;
	public int W_SuccessRate;
	public int W_BlessSuccessRate;
	public int LevelDownRate;
	public int KingdomStoneExp;
	public int ValueRate;

	public ItemLevelInfo(CSVRow row)
	{
		Key = new ItemLevelKey(row.SafeGetInt("RegionID"), row.GetInt("Level"));
		NeedLevelupGold = row.SafeGetInt("NeedLevelupGold");
		NeedMaterial1Count = row.SafeGetInt("NeedMaterial1Count");
		NeedMaterial2Count = row.SafeGetInt("NeedMaterial2Count");
		NeedMaterial2StackItemID = row.SafeGetInt("NeedMaterial2StackItemID", -1);
		SuccessRate = row.SafeGetInt("SuccessRate");
		BlessSuccessRate = row.SafeGetInt("BlessSuccessRate");
		W_SuccessRate = row.SafeGetInt("W_SuccessRate");
		W_BlessSuccessRate = row.SafeGetInt("W_BlessSuccessRate");
		LevelDownRate = row.SafeGetInt("LevelDownRate");
		KingdomStoneExp = row.SafeGetInt("KingdomStoneExp");
		ValueRate = row.SafeGetInt("ValueRate");
	}
}
