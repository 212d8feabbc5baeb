using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

/// <summary>
/// The values a random item option may take: by option id, the option type and its value at
/// each position (columns ID, OptionType, Value0, Value1, ... up to MaxPositions).
/// </summary>
public static class ItemDynamicValueTable
{
	public const int MaxPositions = 10;

	private class Row
	{
		public int ID;
		public OptionType OptionType;
		public readonly List<int> Values = new List<int>();
	}

	private static readonly Dictionary<int, Row> s_rows = new Dictionary<int, Row>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemDynamicValueTable", s_rows, row =>
		{
			Row values = new Row();
			values.ID = row.GetInt("ID");
			values.OptionType = row.GetEnum<OptionType>("OptionType");
			for (int i = 0; i < MaxPositions; ++i)
			{
				string cell = row.SafeGetString("Value" + i);
				if (cell.Length == 0)
				{
					break;
				}
				values.Values.Add(int.Parse(cell));
			}
			return values;
		}, values => values.ID);
	}

	/// <summary>The option at a position of an option id; null when the table has none.</summary>
	public static OptionValue GetOptionInfo(ItemDynamicOptionID id, int position)
	{
		Row row = TableUtil.Find(s_rows, id.RawValue);
		if (row == null || position < 0 || position >= row.Values.Count)
		{
			return null;
		}
		return new OptionValue(row.OptionType, row.Values[position]);
	}

	/// <summary>The option of an option id at its first position.</summary>
	public static OptionValue GetOptionInfo(ItemDynamicOptionID id)
	{
		return GetOptionInfo(id, 0);
	}
}
