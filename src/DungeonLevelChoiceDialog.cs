using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Picks the level of a dungeon (AbyssDungeonChoiceDialog, InfinityTowerChoiceDialog,
/// ExplorationChoiceDialog): each level button stands for the map in m_mapIDs at its place, its
/// label shows the map's name and required level; the map picked goes to OnLevelChoice.
/// </summary>
public class DungeonLevelChoiceDialog : DialogComponent
{
	public UIButton[] m_levelButtons;
	public UILabel[] m_levelLabels;
	public int[] m_mapIDs;
	public UIButton m_shopButton;

	public Action<MapID> OnLevelChoice;
	public Action<int> OnShopCreate;

	protected override void Start()
	{
		base.Start();
		for (int i = 0; i < m_levelLabels.Length; i++)
		{
			MapTable.MapInfo map = MapTable.Get(new MapID(m_mapIDs[i]));
			m_levelLabels[i].text = map.DisplayName + " " + Util.MakeReadableLevel(map.RequireLevel);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (OnShopCreate != null)
			{
				OnShopCreate(0);
			}
			return;
		}
		for (int i = 0; i < m_levelButtons.Length; i++)
		{
			if (target == m_levelButtons[i].gameObject && OnLevelChoice != null)
			{
				OnLevelChoice(new MapID(m_mapIDs[i]));
				fadeOutEffect(0f);
			}
		}
	}
}
