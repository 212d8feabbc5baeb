using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The quest book of a world map category: its quests with their progress, a row each. A finished
/// quest's receive button opens the quest complete dialog, whose receive claims the reward; the
/// book then opens again at that quest (VillageHUDScene.ReceiveQuestRewardConfirm). The link
/// button sends the player to the map of the first quest not finished (OnClickLinkDungeon).
/// </summary>
public class QuestDialog : DialogComponent
{
	public UIGrid m_grid;
	public MissionListRenderer m_rendererPrefab;
	public UIButton m_linkButton;

	public Action<MapID> OnClickLinkDungeon;

	readonly List<MissionListRenderer> m_renderers = new List<MissionListRenderer>();
	MissionQuestBookInfo[] m_quests = new MissionQuestBookInfo[0];

	/// <summary>
	/// category is the world map category; currentClearId is the quest just rewarded, -1 for none.
	/// </summary>
	public void SetData(int category, int currentClearId)
	{
		m_quests = Engine.Instance.MissionManager.GetMissionQuestBookInfos(category);
		for (int i = 0; i < Math.Max(m_quests.Length, m_renderers.Count); i++)
		{
			if (i == m_renderers.Count)
			{
				MissionListRenderer renderer = NGUITools.AddChild(m_grid.gameObject, m_rendererPrefab.gameObject).GetComponent<MissionListRenderer>();
				renderer.name = string.Format("MissionListRenderer{0:000}", i);
				m_renderers.Add(renderer);
			}
			m_renderers[i].gameObject.SetActive(i < m_quests.Length);
			if (i < m_quests.Length)
			{
				m_renderers[i].setData(m_quests[i], OnReceive);
			}
		}
		m_grid.Reposition();
	}

	void OnReceive(int id)
	{
		Engine.Instance.UIContainer.CreateQuestCompleteDialog(Array.Find(m_quests, quest => quest.ID == id), ReceiveReward);
	}

	static void ReceiveReward(MissionQuestBookInfo info)
	{
		Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>().OnRequestToServer(MissionType.MISSION_TYPE_QUEST_BOOK, info.ID,
			() => ((VillageHUDScene)Engine.Instance.UIContainer.HudScene).ReceiveQuestRewardConfirm(info));
	}

	public void OnButtonClick(GameObject target)
	{
		MissionQuestBookInfo ongoing = Array.Find(m_quests, quest => quest.QuestState == (int)MissionQuest.MissionQeustBookEnded.ONGOING);
		if (target == m_linkButton.gameObject && OnClickLinkDungeon != null && ongoing != null)
		{
			OnClickLinkDungeon(new MapID(ongoing.ConditionInfo.Value));
		}
		fadeOutEffect(0f);
	}
}
