using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// The village's first inner state: on entering the village it shows today's attendance reward
/// (when the server granted one) and then each attendance event, one dialog after the other. It
/// ends when the last of them is closed; nothing follows it.
/// </summary>
public class EventAttendState : InnerState
{
	private readonly Queue<AuthorizeConfirmPacket.AttendInfo> m_events = new Queue<AuthorizeConfirmPacket.AttendInfo>();
	private bool m_showAttend;
	private bool m_waiting;

	public void Start(VillageHUDScene owner)
	{
		Engine engine = Engine.Instance;
		m_showAttend = engine.AttendReward;
		engine.AttendReward = false;
		if (engine.EventAttendInfos != null)
		{
			foreach (AuthorizeConfirmPacket.AttendInfo info in engine.EventAttendInfos)
				m_events.Enqueue(info);
			engine.EventAttendInfos = null;
		}
	}

	/// <summary>True while a dialog is open or one is still to be shown.</summary>
	public bool Update(VillageHUDScene owner)
	{
		if (m_waiting)
			return true;
		if (m_showAttend)
		{
			m_showAttend = false;
			m_waiting = true;
			Engine.Instance.UIContainer.CreateAttenDialog(true, OnClosed);
			return true;
		}
		if (m_events.Count > 0)
		{
			m_waiting = true;
			Engine.Instance.UIContainer.CreateAttendEventDialog(m_events.Dequeue(), OnClosed);
			return true;
		}
		return false;
	}

	private void OnClosed()
	{
		m_waiting = false;
	}

	public void End(VillageHUDScene owner)
	{
	}

	public InnerState GetNextState()
	{
		return null;
	}
}
