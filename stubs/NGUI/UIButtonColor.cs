// Stand-in for NGUI: UIButtonColor, a control with a state (normal, hover, pressed, disabled).
public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public State state = State.Normal;
}
