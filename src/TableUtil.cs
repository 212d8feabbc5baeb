using System;
using System.Collections.Generic;
using System.IO;

/// <summary>Helpers of the tables: reading a CSV table into a dictionary, finding a row, reporting a doubled key.</summary>
public static class TableUtil
{
	/// <summary>Logs a key the table already has, with the table's name and the row's index.</summary>
	public static void KeyCheck<TKey, TValue>(string tableName, int rowIndex, Dictionary<TKey, TValue> table, TKey key)
	{
		if (table.ContainsKey(key))
		{
			Util.EditorLogError(string.Format("{0}: key {1} repeated in row {2}", tableName, key, rowIndex));
		}
	}

	/// <summary>Replaces the table's contents with the rows of a CSV table, keyed by keyOf.</summary>
	public static void Load<TKey, TValue>(Stream stream, string tableName, Dictionary<TKey, TValue> table, Func<CSVRow, TValue> read, Func<TValue, TKey> keyOf)
	{
		table.Clear();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			CSVRow row = data.GetRow(i);
			TValue value = read(row);
			TKey key = keyOf(value);
			KeyCheck(tableName, row.Index, table, key);
			table[key] = value;
		}
	}

	/// <summary>The rows of a CSV table, in order.</summary>
	public static List<TValue> LoadList<TValue>(Stream stream, Func<CSVRow, TValue> read)
	{
		List<TValue> list = new List<TValue>();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			list.Add(read(data.GetRow(i)));
		}
		return list;
	}

	/// <summary>The row of a key, or null (the default) when there is none.</summary>
	public static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> table, TKey key)
	{
		return Util.TryGetValue(table, key);
	}
}
