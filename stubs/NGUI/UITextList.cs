// Stand-in for NGUI: UITextList, the last paragraphs added, shown on its label one a line.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	/// <summary>How many paragraphs are kept.</summary>
	public int paragraphHistory = 100;
	/// <summary>0 shows the newest lines.</summary>
	public float scrollValue;

	readonly List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory)
			mParagraphs.RemoveRange(0, mParagraphs.Count - paragraphHistory);
		Rebuild();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		Rebuild();
	}

	void Rebuild()
	{
		if (textLabel != null)
			textLabel.text = string.Join("\n", mParagraphs);
	}
}
