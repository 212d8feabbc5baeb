// Stand-in for NGUI: UILabel, a text widget; it keeps its text and colours and prints nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>
	/// Size of the printed text: with no font, each character is half the height wide and each
	/// line the height high, markup left out.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			string[] lines = NGUIText.StripSymbols(text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * height * 0.5f, lines.Length * height);
		}
	}

	/// <summary>The URL of the [url=...] link under that point; nothing is laid out, so none.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		return null;
	}
}
