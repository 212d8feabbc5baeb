/// <summary>
/// A row of HallOfFameTable: the blessing of a rank (columns Rank, Select_ID (the buff chosen),
/// Select_Icon, Desc, Ui_Effect (the effect prefab shown on the shrine)).
/// </summary>
public class HallOfFameInfo
{
	public int Rank;
	public int Select_ID;
	public string Select_Icon;
	public string Desc;
	public string Ui_Effect;

	public HallOfFameInfo(CSVRow row)
	{
		Rank = row.GetInt("Rank");
		Select_ID = row.SafeGetInt("Select_ID");
		Select_Icon = row.SafeGetString("Select_Icon");
		Desc = row.SafeGetString("Desc");
		Ui_Effect = row.SafeGetString("Ui_Effect");
	}
}
