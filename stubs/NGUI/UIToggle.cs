// Stand-in for NGUI: UIToggle, a checkbox that a tap turns on; a change of value runs its onChange
// delegates, from its Start on.
using System.Collections.Generic;

public class UIToggle : UIWidgetContainer
{
	/// <summary>The toggle whose onChange delegates are running.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>The value it takes when it starts.</summary>
	public bool startsActive;

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			// Before it starts, a toggle only keeps the value (Start tells onChange of it).
			if (!mStarted)
			{
				startsActive = value;
				mIsActive = value;
				return;
			}
			if (mIsActive == value)
				return;
			mIsActive = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public void Set(bool state)
	{
		value = state;
	}

	/// <summary>A tap turns it on, as it does a tab or a choice of a group (there are no groups here).</summary>
	void OnClick()
	{
		value = true;
	}

	/// <summary>Takes the starting value, running onChange whatever the value was.</summary>
	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		value = startsActive;
	}
}
