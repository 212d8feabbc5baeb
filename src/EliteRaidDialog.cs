using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The entry of the elite raid: the blessings and the start button, which hands them with the raid
/// map (m_mapID) to OnStartActionEvent.
/// </summary>
public class EliteRaidDialog : DialogComponent
{
	public int m_mapID;
	public StageBlessSelector m_stageBlessSelector;
	public UIButton m_startButton;
	public UIButton m_shopButton;

	public CreateRoomDialog.StartAction OnStartActionEvent;
	public Action<int> OnCreateShop;

	public void OnButtonClick(GameObject target)
	{
		if (target == m_startButton.gameObject)
		{
			if (OnStartActionEvent != null)
			{
				OnStartActionEvent(m_stageBlessSelector.IsSelected(0), m_stageBlessSelector.IsSelected(1),
					m_stageBlessSelector.IsSelected(2), m_stageBlessSelector.IsSelected(3), new MapID(m_mapID));
			}
		}
		else if (target == m_shopButton.gameObject)
		{
			if (OnCreateShop != null)
			{
				OnCreateShop(0);
			}
		}
		else
		{
			fadeOutEffect(0f);
		}
	}
}
