using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// A scene object that scene events (event sockets) trigger. Each subclass names its events in
/// GetEventNames and handles them in TriggerActivate; a disabled receiver ignores triggers, and
/// a do-once receiver answers only its first.
/// </summary>
public abstract class AbstractTriggerEventReceiver : NetIDScript, IEventReceiver
{
	public bool m_doOnce;
	public bool m_disabled;

	private string[] m_eventNames;

	private void Awake()
	{
		AwakeImpl();
	}

	/// <summary>Links the receiver's settings to other scripts; runs in Awake.</summary>
	protected abstract void AwakeImpl();

	protected abstract string[] GetEventNames();

	public abstract void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex);

	public string Name
	{
		get { return name; }
	}

	public string[] EventNames
	{
		get
		{
			if (m_eventNames == null)
				m_eventNames = GetEventNames() ?? new string[0];
			return m_eventNames;
		}
	}

	public bool DoOnce
	{
		get { return m_doOnce; }
	}

	public bool Disabled
	{
		get { return m_disabled; }
		set { m_disabled = value; }
	}

	public bool Activated { get; private set; }

	/// <summary>Triggers the event unless the receiver is disabled or has done its once.</summary>
	public void Activate(CreatureScript activator, GameObject trigger, int eventIndex)
	{
		if (Disabled || (DoOnce && Activated))
			return;
		if (eventIndex < 0 || eventIndex >= EventNames.Length)
		{
			Debug.LogWarning("Invalid event index " + eventIndex + " on " + name);
			return;
		}
		Activated = true;
		TriggerActivate(activator, trigger, eventIndex);
	}
}
