using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine.Option;

/// <summary>
/// The options (stat changes) by category and id: columns Category (an OptionTableID.OptionCat
/// name), ID, Desc, ApplyInPeace and up to three Option{n} (an OptionType name) with Value{n}.
/// </summary>
public static class OptionTable
{
	public const int MaxValues = 3;

	private static readonly Dictionary<OptionTableID, OptionTableInfo> s_infos = new Dictionary<OptionTableID, OptionTableInfo>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "OptionTable", s_infos, Read, info => info.ID);
	}

	private static OptionTableInfo Read(CSVRow row)
	{
		List<OptionValue> values = new List<OptionValue>();
		for (int i = 1; i <= MaxValues; ++i)
		{
			bool hasType;
			OptionType type = row.SafeGetEnum("Option" + i, default(OptionType), out hasType);
			if (hasType)
			{
				values.Add(new OptionValue(type, row.SafeGetInt("Value" + i)));
			}
		}
		OptionTableInfo info = new OptionTableInfo(new OptionTableID(row.GetEnum<OptionTableID.OptionCat>("Category"), row.GetInt("ID")), values.ToArray());
		info.Desc = row.SafeGetString("Desc");
		info.ApplyInPeace = row.SafeGetInt("ApplyInPeace", 1) == 1;
		return info;
	}

	public static OptionTableInfo GetInfo(OptionTableID id)
	{
		return TableUtil.Find(s_infos, id);
	}
}
