using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

/// <summary>The icons of time options (buffs with a time), by option type, stamp and value (see Value).</summary>
public static class TimeOptionIconTable
{
	public class Value
	{
		public OptionType OptionType;
		public TimeOptionStamp TimeOptionStamp;
		public int OptionValue;
		public string IconURL;
		public string ToolTip;

		public Value(CSVRow row)
		{
			IconURL = row.SafeGetString("IconURL");
			ToolTip = row.SafeGetString("ToolTip");
			OptionType = row.GetEnum<OptionType>("OptionType");
			TimeOptionStamp = row.GetEnum<TimeOptionStamp>("TimeOptionStamp");
			OptionValue = row.SafeGetInt("OptionValue");
		}
	}

	private static readonly List<Value> s_values = new List<Value>();

	public static void Load(Stream stream)
	{
		s_values.Clear();
		s_values.AddRange(TableUtil.LoadList(stream, row => new Value(row)));
	}

	/// <summary>The icon of an option; a row with value 0 stands for any value. Null when there is none.</summary>
	public static Value Get(OptionType type, TimeOptionStamp stamp, int optionValue)
	{
		Value any = null;
		foreach (Value value in s_values)
		{
			if (value.OptionType != type || value.TimeOptionStamp != stamp)
			{
				continue;
			}
			if (value.OptionValue == optionValue)
			{
				return value;
			}
			if (value.OptionValue == 0)
			{
				any = value;
			}
		}
		return any;
	}
}
