using System;
using System.Collections.Generic;
using System.IO;

/// <summary>Words players may not write in chat: column Word.</summary>
public static class UnusableWorldTable
{
	private static readonly List<string> s_words = new List<string>();

	public static void Load(Stream stream)
	{
		s_words.Clear();
		s_words.AddRange(TableUtil.LoadList(stream, row => row.GetString("Word").Trim()).FindAll(word => word.Length > 0));
	}

	/// <summary>Puts the substitution in place of each banned word in the text (case ignored).</summary>
	public static void ReplaceText(ref string text, string substitution)
	{
		foreach (string word in s_words)
		{
			int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
			while (index >= 0)
			{
				text = text.Substring(0, index) + substitution + text.Substring(index + word.Length);
				index = text.IndexOf(word, index + substitution.Length, StringComparison.OrdinalIgnoreCase);
			}
		}
	}
}
