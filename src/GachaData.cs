using Assets.Script.Engine;

/// <summary>One reward as the reward slots draw it: its kind, grade, icon, amount or id, and the item it is.</summary>
public class GachaData
{
	public GachaType gachaType;
	public int itemGroupIndex = -1;
	public GradeType itemGrade;
	public string iconURL = string.Empty;
	/// <summary>The amount (gold, gems, honor) or the item's table id.</summary>
	public int number;
	public int stackCount;
	public ItemInfo itemInfo;
	public StackItemInfo stackItemInfo;
}
