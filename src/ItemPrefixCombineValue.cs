using Assets.Script.Engine.Option;

/// <summary>
/// A row of ItemPrefixCombineTable: the option (Option, an item option id) worn items of a
/// prefix (PrefixIndex, PrefixName) give when SetCount of them are worn.
/// </summary>
public class ItemPrefixCombineValue
{
	public int PrefixIndex;
	public int SetCount;
	public string PrefixName;
	public OptionTableID m_optionTableID;

	public ItemPrefixCombineValue(CSVRow row)
	{
		PrefixIndex = row.GetInt("PrefixIndex");
		SetCount = row.GetInt("SetCount");
		PrefixName = row.SafeGetString("PrefixName");
		m_optionTableID = new OptionTableID(OptionTableID.OptionCat.Item, row.SafeGetInt("Option"));
	}

	public string m_prefixTypeText
	{
		get { return PrefixName; }
	}
}
