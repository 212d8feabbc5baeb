/// <summary>A row of PackageItemTable: a package (columns ID, Name, IconURL, ItemCount, StackCount, BagCount).</summary>
public class PackageItemInfo
{
	public int ID;
	public string Name;
	public string IconURL;
	/// <summary>How many items (bag slots) it gives.</summary>
	public int ItemCount;
	public int StackCount;
	/// <summary>How many pet slots it takes.</summary>
	public int BagCount;

	public PackageItemInfo(CSVRow row)
	{
		ID = row.GetInt("ID");
		Name = row.SafeGetString("Name");
		IconURL = row.SafeGetString("IconURL");
		ItemCount = row.SafeGetInt("ItemCount");
		StackCount = row.SafeGetInt("StackCount");
		BagCount = row.SafeGetInt("BagCount");
	}
}
