using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A completed quest: its name and text; the receive button hands it to onReceive for the reward.
/// </summary>
public class QuestCompleteDialog : DialogComponent
{
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UIButton m_receiveButton;

	MissionQuestBookInfo m_info;
	Action<MissionQuestBookInfo> m_onReceive;

	public void SetData(MissionQuestBookInfo info, Action<MissionQuestBookInfo> onReceive)
	{
		m_info = info;
		m_onReceive = onReceive;
		m_nameLabel.text = info.MissionName;
		m_descLabel.text = info.MissionDesc;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_receiveButton.gameObject && m_onReceive != null)
		{
			m_onReceive(m_info);
		}
		fadeOutEffect(0f);
	}
}
