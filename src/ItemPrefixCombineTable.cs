using System.Collections.Generic;
using System.IO;

/// <summary>The set bonus of items with the same prefix, by prefix and number worn (see ItemPrefixCombineValue).</summary>
public static class ItemPrefixCombineTable
{
	private static readonly Dictionary<long, ItemPrefixCombineValue> s_values = new Dictionary<long, ItemPrefixCombineValue>();

	private static long Key(int prefix, int setCount)
	{
		return ((long)prefix << 32) | (uint)setCount;
	}

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "ItemPrefixCombineTable", s_values, row => new ItemPrefixCombineValue(row), value => Key(value.PrefixIndex, value.SetCount));
	}

	public static ItemPrefixCombineValue Get(int prefix, int setCount)
	{
		return TableUtil.Find(s_values, Key(prefix, setCount));
	}

	/// <summary>The name of a prefix (of any of its rows); empty when the table has none.</summary>
	public static string GetPrefixTypeText(int prefix)
	{
		foreach (ItemPrefixCombineValue value in s_values.Values)
		{
			if (value.PrefixIndex == prefix)
			{
				return value.PrefixName;
			}
		}
		return string.Empty;
	}
}
