using System.Collections.Generic;
using System.IO;

/// <summary>The texts of the servers' message indexes (results and errors): columns Index and Message.</summary>
public static class ErrorTable
{
	private static readonly Dictionary<int, string> s_messages = new Dictionary<int, string>();

	public static void Load(Stream stream)
	{
		s_messages.Clear();
		CSVData data = CSVLoader.Load(stream, ',');
		for (int i = 0; i < data.RowCount; ++i)
		{
			CSVRow row = data.GetRow(i);
			s_messages[row.GetInt("Index")] = row.GetString("Message");
		}
	}

	/// <summary>The message of an index; "Error {index}" for one the table lacks.</summary>
	public static string Get(int index)
	{
		string message;
		return s_messages.TryGetValue(index, out message) ? message : "Error " + index;
	}
}
