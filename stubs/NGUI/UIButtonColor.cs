// Stand-in for NGUI: UIButtonColor, a control with a state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	/// <summary>The tints of the pressed and disabled states.</summary>
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public State state = State.Normal;
}
