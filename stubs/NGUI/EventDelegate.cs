// Stand-in for NGUI: EventDelegate, a callback in a list of delegates that a control runs.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
			mCallback();
	}

	/// <summary>Runs every delegate of the list, in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null)
				del.Execute();
	}

	/// <summary>Makes the callback the only delegate of the list.</summary>
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
}
