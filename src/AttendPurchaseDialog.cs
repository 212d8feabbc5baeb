using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The attendance rewards of a purchase event: the event reward table's reward of each day, those
/// of the days attended checked (the first time it is opened, the welcome panel shows too).
/// </summary>
public class AttendPurchaseDialog : AttendEventDialog
{
	public GameObject m_firstTimePanel;

	public void SetData(int eventRewardTableID, int attendCount, bool firstTime)
	{
		SetData(new AuthorizeConfirmPacket.AttendInfo { EventType = AuthorizeConfirmPacket.EventType.EventReward, AttendCount = attendCount, EventRewardTableID = eventRewardTableID });
		m_firstTimePanel.SetActive(firstTime);
	}
}
