// Stand-in for NGUI: UIButton; OnClick (what a tap sends) runs its onClick delegates while it is
// enabled.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;
	public string disabledSprite;

	/// <summary>A disabled button is in the Disabled state and ignores clicks.</summary>
	public bool isEnabled
	{
		get { return enabled && state != State.Disabled; }
		set { state = value ? State.Normal : State.Disabled; }
	}

	/// <summary>Clicks the button.</summary>
	public void OnClick()
	{
		if (current != null || !isEnabled)
			return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}
