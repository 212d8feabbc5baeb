using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads a table: the first line names the columns, each further line is a row. A cell may be
/// quoted ("a, b"), with "" standing for a quote inside it. Empty lines are skipped.
/// </summary>
public static class CSVLoader
{
	public static CSVData Load(Stream stream, char separator = ',')
	{
		string text;
		using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
		{
			text = reader.ReadToEnd();
		}

		List<string[]> lines = new List<string[]>();
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; ++i)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
				{
					cell.Append('"');
					++i;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					cell.Append(c);
				}
			}
			else if (c == '"' && cell.Length == 0)
			{
				quoted = true;
			}
			else if (c == separator)
			{
				cells.Add(cell.ToString());
				cell.Length = 0;
			}
			else if (c == '\n')
			{
				cells.Add(cell.ToString().TrimEnd('\r'));
				cell.Length = 0;
				if (cells.Count > 1 || cells[0].Length > 0)
				{
					lines.Add(cells.ToArray());
				}
				cells.Clear();
			}
			else
			{
				cell.Append(c);
			}
		}

		return new CSVData(lines);
	}
}
