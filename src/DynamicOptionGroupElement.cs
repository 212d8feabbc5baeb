/// <summary>
/// A group of random options an item may roll (a row of DynamicOptionGroupTable): columns
/// GroupID, Name, PrefixIndex (its DynamicOptionPrefixType) and Name_Effect_ID (1: the item's
/// name shines).
/// </summary>
public class DynamicOptionGroupElement
{
	public int GroupID;
	public string Name;
	public int PrefixIndex;
	public int Name_Effect_ID;

	public DynamicOptionGroupElement(CSVRow row)
	{
		GroupID = row.GetInt("GroupID");
		Name = row.SafeGetString("Name");
		PrefixIndex = row.SafeGetInt("PrefixIndex");
		Name_Effect_ID = row.SafeGetInt("Name_Effect_ID");
	}
}
