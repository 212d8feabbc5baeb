using System.Collections.Generic;
using System.IO;

/// <summary>The steps of buying more clear tickets: columns Count (the step) and Gem (its price, not read here).</summary>
public static class ExpandExtinctTicketTable
{
	private static readonly SortedSet<int> s_counts = new SortedSet<int>();

	public static void Load(Stream stream)
	{
		s_counts.Clear();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			CSVRow row = data.GetRow(i);
			s_counts.Add(row.GetInt("Count"));
		}
	}

	/// <summary>The highest step; 0 without a table.</summary>
	public static int GetMaxCount()
	{
		return s_counts.Count > 0 ? s_counts.Max : 0;
	}
}
