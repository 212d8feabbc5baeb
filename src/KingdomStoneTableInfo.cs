using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

/// <summary>
/// A row of KingdomStoneTable: columns KingdomStoneID, Name, IconURL, RequireLevel,
/// NeedSetName, NextExps (the experience each level needs, split by '|') and Options (the item
/// option id of each level, split by '|').
/// </summary>
public class KingdomStoneTableInfo
{
	public int KingdomStoneID;
	public string Name;
	public string IconURL;
	public int RequireLevel;
	public string NeedSetName;
	public int[] NextExps;
	public int[] Options;

	public KingdomStoneTableInfo(CSVRow row)
	{
		KingdomStoneID = row.GetInt("KingdomStoneID");
		Name = row.SafeGetString("Name");
		IconURL = row.SafeGetString("IconURL");
		RequireLevel = row.SafeGetInt("RequireLevel");
		NeedSetName = row.SafeGetString("NeedSetName");
		NextExps = ItemInfo.ParseIDs(row.SafeGetString("NextExps"));
		Options = ItemInfo.ParseIDs(row.SafeGetString("Options"));
	}

	/// <summary>The experience a level needs to reach the next; 0 at the top.</summary>
	public int GetLevelUpExp(int level)
	{
		return level >= 0 && level < NextExps.Length ? NextExps[level] : 0;
	}

	/// <summary>The option a stone of a level gives; Invalid when the level has none.</summary>
	public OptionTableID GetOption(ItemLevel level)
	{
		int index = level.RawValue;
		if (index < 0 || index >= Options.Length || Options[index] < 0)
		{
			return OptionTableID.Invalid;
		}
		return new OptionTableID(OptionTableID.OptionCat.Item, Options[index]);
	}
}
