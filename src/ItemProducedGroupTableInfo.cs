/// <summary>A row of ItemProducedGroupTable: a group (GroupID) of makings (ItemProducedIDs, split by '|').</summary>
public class ItemProducedGroupTableInfo
{
	public int GroupID;
	public int[] ItemProducedIDs;

	public ItemProducedGroupTableInfo(CSVRow row)
	{
		GroupID = row.GetInt("GroupID");
		ItemProducedIDs = ItemInfo.ParseIDs(row.SafeGetString("ItemProducedIDs"));
	}
}
