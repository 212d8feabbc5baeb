/*
 * Maps each trimmed header name to its column index, then wraps every later line as a CSVRow
 * sharing that map. With no lines there are no columns and no rows.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The rows of a table read by CSVLoader; the first line gives the column names.
/// </summary>
public class CSVData : IEnumerable<CSVRow>
{
	private readonly Dictionary<string, int> m_columns = new Dictionary<string, int>();
	private readonly List<CSVRow> m_rows = new List<CSVRow>();

	public CSVData(List<string[]> lines)
	{
		if (lines.Count == 0)
		{
			return;
		}

		string[] header = lines[0];
		for (int i = 0; i < header.Length; ++i)
		{
			// On a repeated name the later column wins: "a,b,a" maps a to 2.
			m_columns[header[i].Trim()] = i;
		}

		for (int i = 1; i < lines.Count; ++i)
		{
			// Rows are numbered from 0, so the first line after the header is row 0.
			m_rows.Add(new CSVRow(m_columns, lines[i], i - 1));
		}
	}

	public int RowCount
	{
		get { return m_rows.Count; }
	}

	public CSVRow GetRow(int index)
	{
		return m_rows[index];
	}

	public IEnumerator<CSVRow> GetEnumerator()
	{
		return m_rows.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
