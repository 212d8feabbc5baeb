using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The entry of an abyss dungeon: its strategy points and rewards, the blessings, and the start
/// button, which hands the blessings chosen and the map to OnStartActionEvent.
/// </summary>
public class AbyssDungeonDialog : DialogComponent
{
	public UILabel m_strategyPointLabel;
	public UILabel m_strategyRewardCountLabel;
	public StageBlessSelector m_stageBlessSelector;
	public UIButton m_startButton;
	public UIButton m_shopButton;

	public CreateRoomDialog.StartAction OnStartActionEvent;

	MapID m_mapID;
	Action<int> m_onShopCreate;

	public void SetData(MapID id, int strategyPoint, byte strategyRewardCount, CreateRoomDialog.StartAction onStart, Action<int> onShopCreate)
	{
		m_mapID = id;
		m_onShopCreate = onShopCreate;
		m_strategyPointLabel.text = strategyPoint.ToString();
		m_strategyRewardCountLabel.text = strategyRewardCount.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_startButton.gameObject)
		{
			if (OnStartActionEvent != null)
			{
				OnStartActionEvent(m_stageBlessSelector.IsSelected(0), m_stageBlessSelector.IsSelected(1),
					m_stageBlessSelector.IsSelected(2), m_stageBlessSelector.IsSelected(3), m_mapID);
			}
		}
		else if (target == m_shopButton.gameObject)
		{
			if (m_onShopCreate != null)
			{
				m_onShopCreate(0);
			}
		}
		else
		{
			fadeOutEffect(0f);
		}
	}
}
