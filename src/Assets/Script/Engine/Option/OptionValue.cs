namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// One option: its type and its amount. Plain amounts are read from FloatValue and
	/// percentages (in 1/10000) from IntValue.
	/// </summary>
	public class OptionValue
	{
		public OptionType Type;
		public float FloatValue;
		public int IntValue;

		public OptionValue(OptionType type, int intValue)
		{
			Type = type;
			IntValue = intValue;
			FloatValue = intValue;
		}

		public OptionValue(OptionType type, float floatValue, int intValue)
		{
			Type = type;
			FloatValue = floatValue;
			IntValue = intValue;
		}

		public bool IsPercent
		{
			get { return Type.ToString().EndsWith("_Percent") || Type.ToString().EndsWith("Percent"); }
		}

		/// <summary>The option's name, for the UI; colored wraps it in an NGUI colour tag (RRGGBBAA).</summary>
		public string GetDesc(bool colored = false, uint color = 0xFFFFFFFF)
		{
			string desc = Type.ToString().Replace("_Percent", string.Empty);
			return colored ? Colorize(desc, color) : desc;
		}

		/// <summary>The amount as shown: percentages in percent with a sign, plain amounts as they are.</summary>
		public string GetValue(bool colored = false)
		{
			return GetValue(1, colored);
		}

		/// <summary>The amount for an option level: each level adds the amount once more.</summary>
		public string GetValue(int level, bool colored)
		{
			int times = level < 1 ? 1 : level;
			string value;
			if (IsPercent)
				value = (IntValue >= 0 ? "+" : string.Empty) + ValueBlock.ToFloatString((long)IntValue * times) + "%";
			else
				value = (FloatValue >= 0 ? "+" : string.Empty) + (FloatValue * times).ToString("0.##");
			return colored ? Colorize(value, 0x00FF00FF) : value;
		}

		private static string Colorize(string text, uint color)
		{
			return "[" + (color >> 8).ToString("X6") + "]" + text + "[-]";
		}
	}
}
