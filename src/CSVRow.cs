using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One row of a CSVData. Get* read a column that must be there (a missing column or a value of
/// the wrong form throws); SafeGet* give the default for a missing or empty cell.
/// </summary>
public class CSVRow
{
	public delegate bool CellParser<T>(string cell, out T value);

	private readonly Dictionary<string, int> m_columns;
	private readonly string[] m_cells;

	public CSVRow(Dictionary<string, int> columns, string[] cells, int index)
	{
		m_columns = columns;
		m_cells = cells;
		Index = index;
	}

	/// <summary>The row's number in its table, from 0.</summary>
	public int Index { get; private set; }

	private bool TryGetCell(string column, out string value)
	{
		int index;
		if (m_columns.TryGetValue(column, out index) && index < m_cells.Length)
		{
			value = m_cells[index].Trim();
			return value.Length > 0;
		}
		value = null;
		return false;
	}

	public string GetString(string column)
	{
		int index;
		if (!m_columns.TryGetValue(column, out index))
		{
			throw new KeyNotFoundException("no column " + column);
		}
		return index < m_cells.Length ? m_cells[index] : string.Empty;
	}

	public int GetInt(string column)
	{
		return int.Parse(GetString(column).Trim(), CultureInfo.InvariantCulture);
	}

	public bool GetBool(string column)
	{
		string value = GetString(column).Trim();
		int number;
		if (int.TryParse(value, out number))
		{
			return number != 0;
		}
		return bool.Parse(value);
	}

	public T GetEnum<T>(string column) where T : struct
	{
		return (T)Enum.Parse(typeof(T), GetString(column).Trim(), true);
	}

	public string SafeGetString(string column, string defaultValue = "")
	{
		string value;
		return TryGetCell(column, out value) ? value : defaultValue;
	}

	public int SafeGetInt(string column, int defaultValue = 0)
	{
		string value;
		int result;
		if (TryGetCell(column, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	public T SafeGetEnum<T>(string column, T defaultValue) where T : struct
	{
		bool success;
		return SafeGetEnum(column, defaultValue, out success);
	}

	public T SafeGetEnum<T>(string column, T defaultValue, out bool success) where T : struct
	{
		string value;
		T result;
		if (TryGetCell(column, out value) && Enum.TryParse(value, true, out result))
		{
			success = true;
			return result;
		}
		success = false;
		return defaultValue;
	}

	/// <summary>The values of a '|'-separated list ("3|5|8"), skipping the cells parse rejects.</summary>
	public static List<T> ParseList<T>(string text, CellParser<T> parse)
	{
		List<T> values = new List<T>();
		foreach (string cell in text.Split('|'))
		{
			T value;
			if (parse(cell, out value))
			{
				values.Add(value);
			}
		}
		return values;
	}
}
