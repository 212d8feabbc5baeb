using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Pages (events, shop notices) the player asked not to see again today, kept as "Key=Date"
/// lines in a file of the persistent data path. A mark holds for the day it was made.
/// </summary>
public class DontShowEventHistory
{
	public static readonly string ShowEventHistoryDataPath = Application.persistentDataPath + "/DontShowEventHistory.dat";
	public static readonly string ShowCrmHistoryDataPath = Application.persistentDataPath + "/DontShowCrmHistory.dat";

	private const string DateFormat = "yyyy-MM-dd";

	private readonly Dictionary<string, string> m_marks = new Dictionary<string, string>();

	public void LoadFromData(string path)
	{
		m_marks.Clear();
		if (!File.Exists(path))
		{
			return;
		}

		string today = DateTime.Now.ToString(DateFormat);
		foreach (string line in File.ReadAllLines(path))
		{
			int separator = line.LastIndexOf('=');
			// Marks of earlier days have run out and are dropped.
			if (separator > 0 && line.Substring(separator + 1) == today)
			{
				m_marks[line.Substring(0, separator)] = today;
			}
		}
	}

	public void SaveData(string path)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> mark in m_marks)
		{
			lines.Add(mark.Key + "=" + mark.Value);
		}
		File.WriteAllLines(path, lines.ToArray());
	}

	public bool IsDoNotShow(string key)
	{
		string date;
		return m_marks.TryGetValue(key, out date) && date == DateTime.Now.ToString(DateFormat);
	}

	public void DoNotShow(string key)
	{
		m_marks[key] = DateTime.Now.ToString(DateFormat);
	}
}
