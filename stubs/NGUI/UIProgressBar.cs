// Stand-in for NGUI: UIProgressBar, a value from 0 to 1, in steps if it has some; a change runs its
// onChange delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	/// <summary>The bar whose onChange delegates are running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>0 or 1 for a continuous value, else the number of values from 0 to 1 it snaps to.</summary>
	public int numberOfSteps;

	[SerializeField]
	float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
				return (float)Mathf.RoundToInt(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value)
				return;
			UIProgressBar previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}
