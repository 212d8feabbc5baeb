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

		ReadLines(text, s_texts);
	}

	/// <summary>
	/// Puts the "Key&lt;tab&gt;Text" lines of text into texts ("\\n" in a text becomes a line
	/// break); a line whose key is not a TKey name is skipped. SystemMessage reads its table so too.
	/// </summary>
	public static void ReadLines<TKey>(string text, Dictionary<TKey, string> texts) where TKey : struct
	{
		foreach (string line in text.Split('\n'))
		{
			string[] cells = line.TrimEnd('\r').Split(new[] { '\t' }, 2);
			TKey key;
			if (cells.Length == 2 && Enum.TryParse(cells[0], out key))
			{
				texts[key] = cells[1].Replace("\\n", "\n");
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
