/// <summary>A row of GuildFlagTable: a flag base (Index) and the file of its staff (StaffFileName).</summary>
public class GuildFlagInfo
{
	public int Index;
	public string StaffFileName;

	public GuildFlagInfo(CSVRow row)
	{
		Index = row.GetInt("Index");
		StaffFileName = row.SafeGetString("StaffFileName");
	}
}
