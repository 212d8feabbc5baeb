using UnityEngine;

/// <summary>
/// The attendance rewards of a purchase event: which event reward table, and how many days were
/// attended (the first time it is opened, the welcome panel shows too).
/// </summary>
public class AttendPurchaseDialog : CloseOnClickDialog
{
	public UILabel m_attendCountLabel;
	public GameObject m_firstTimePanel;

	public int EventRewardTableID { get; private set; }

	public void SetData(int eventRewardTableID, int attendCount, bool firstTime)
	{
		EventRewardTableID = eventRewardTableID;
		m_attendCountLabel.text = attendCount.ToString();
		m_firstTimePanel.SetActive(firstTime);
	}
}
