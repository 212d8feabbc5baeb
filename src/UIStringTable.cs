using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of UIStringDatas.StringData, read on first use from the text asset "UIStringTable"
/// (one "Id&lt;tab&gt;Text" line an id). An id without a line reads as its own name.
/// </summary>
public static class UIStringTable
{
	public const string AssetName = "UIStringTable";

	private static Dictionary<UIStringDatas.StringData, string> s_texts;

	public static void Load(string text)
	{
		s_texts = new Dictionary<UIStringDatas.StringData, string>();
		if (string.IsNullOrEmpty(text))
		{
			return;
		}

		foreach (string line in text.Split('\n'))
		{
			string[] cells = line.TrimEnd('\r').Split(new[] { '\t' }, 2);
			UIStringDatas.StringData id;
			if (cells.Length == 2 && Enum.TryParse(cells[0], out id))
			{
				s_texts[id] = cells[1].Replace("\\n", "\n");
			}
		}
	}

	public static string Get(UIStringDatas.StringData id)
	{
		if (s_texts == null)
		{
			TextAsset asset = Resources.Load<TextAsset>(AssetName);
			Load(asset != null ? asset.text : null);
		}

		string text;
		return s_texts.TryGetValue(id, out text) ? text : id.ToString();
	}
}
