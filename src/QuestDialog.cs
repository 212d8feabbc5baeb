using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The quest book at one quest: its name and text; the link button sends the player to the map of
/// its condition (OnClickLinkDungeon gets the map).
/// </summary>
public class QuestDialog : DialogComponent
{
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UIButton m_linkButton;
	public GameObject m_clearMark;

	public Action<MapID> OnClickLinkDungeon;

	MissionQuestBookInfo m_info;

	/// <summary>
	/// currentClearId is the last quest cleared, -1 for none.
	/// </summary>
	public void SetData(int id, int currentClearId)
	{
		m_info = MissionTable.GetMissionQuestBookInfo(id);
		m_nameLabel.text = m_info.MissionName;
		m_descLabel.text = m_info.MissionDesc;
		m_clearMark.SetActive(currentClearId >= id);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_linkButton.gameObject && OnClickLinkDungeon != null)
		{
			OnClickLinkDungeon(new MapID(m_info.ConditionInfo.Value));
		}
		fadeOutEffect(0f);
	}
}
