using System;

/// <summary>Tells the screens that show events that the event list changed.</summary>
public class EventUIManager
{
	private event Action m_onUpdateEvents;

	public void AddOnUpdateEvent(Action handler)
	{
		m_onUpdateEvents += handler;
	}

	public void DeleteOnUpdateEvent(Action handler)
	{
		m_onUpdateEvents -= handler;
	}

	public void OnUpdateEvents()
	{
		if (m_onUpdateEvents != null)
		{
			m_onUpdateEvents();
		}
	}
}
