/// <summary>A row of GuildFlagMainMarkTable: a flag mark (Index) and its icon (IconName).</summary>
public class GuildFlagMainMarkInfo
{
	public int Index;
	public string IconName;

	public GuildFlagMainMarkInfo(CSVRow row)
	{
		Index = row.GetInt("Index");
		IconName = row.SafeGetString("IconName");
	}
}
