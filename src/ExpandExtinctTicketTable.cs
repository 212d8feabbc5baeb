using System.Collections.Generic;
using System.IO;

/// <summary>The steps of buying more clear tickets: columns Count (the step) and Gem (its price).</summary>
public static class ExpandExtinctTicketTable
{
	private static readonly SortedDictionary<int, int> s_prices = new SortedDictionary<int, int>();

	public static void Load(Stream stream)
	{
		s_prices.Clear();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			CSVRow row = data.GetRow(i);
			s_prices[row.GetInt("Count")] = row.SafeGetInt("Gem");
		}
	}

	/// <summary>The highest step; 0 without a table.</summary>
	public static int GetMaxCount()
	{
		int max = 0;
		foreach (int count in s_prices.Keys)
		{
			max = count;
		}
		return max;
	}
}
