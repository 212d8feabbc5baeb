// Stand-in for NGUI: NGUIText, the text helpers.
using System.Text.RegularExpressions;

public static class NGUIText
{
	static readonly Regex Symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	/// <summary>The text without NGUI's markup ([ff0000], [-], [b], [url=...]...).</summary>
	public static string StripSymbols(string text)
	{
		return text == null ? null : Symbols.Replace(text, string.Empty);
	}
}
