// Stand-in for NGUI: UIInput, a text field; it keeps its value, shows it on its label and runs its
// onChange and onSubmit delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	/// <summary>The input whose delegates are running.</summary>
	public static UIInput current;

	public UILabel label;
	/// <summary>Shown on the label while the value is empty.</summary>
	public string defaultText = string.Empty;
	/// <summary>0 for no limit.</summary>
	public int characterLimit;
	public KeyboardType keyboardType = KeyboardType.Default;
	public bool isSelected;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField]
	string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			string text = value ?? string.Empty;
			if (characterLimit > 0 && text.Length > characterLimit)
				text = text.Substring(0, characterLimit);
			if (mValue == text)
				return;
			mValue = text;
			if (label != null)
				label.text = text.Length == 0 ? defaultText : text;
			Run(onChange);
		}
	}

	/// <summary>Submits the value, as the return key does.</summary>
	public void Submit()
	{
		Run(onSubmit);
	}

	void Run(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		EventDelegate.Execute(list);
		current = previous;
	}
}
