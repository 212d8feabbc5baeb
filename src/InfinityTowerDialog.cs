using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The entry of an infinity tower level: the player's rank, best stage, score and time there, the
/// blessings and the start button.
/// </summary>
public class InfinityTowerDialog : DialogComponent
{
	public UILabel m_rankLabel;
	public UILabel m_levelLabel;
	public UILabel m_stageLabel;
	public UILabel m_scoreLabel;
	public UILabel m_timeLabel;
	public GameObject m_rewardMark;
	public StageBlessSelector m_stageBlessSelector;
	public UIButton m_startButton;
	public UIButton m_shopButton;

	public CreateRoomDialog.StartAction OnStartActionEvent;
	public Action<int> OnCreateShop;
	public Action OnExit;

	MapID m_mapID;

	/// <summary>
	/// time is in seconds; infos are the characters that can enter.
	/// </summary>
	public void setData(MapID id, int rank, int level, int stage, int score, int time, bool isReward, CharacterData[] infos)
	{
		m_mapID = id;
		m_rankLabel.text = rank.ToString();
		m_levelLabel.text = level.ToString();
		m_stageLabel.text = stage.ToString();
		m_scoreLabel.text = score.ToString();
		m_timeLabel.text = TimeSpan.FromSeconds(time).ToString();
		m_rewardMark.SetActive(isReward);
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
			if (OnCreateShop != null)
			{
				OnCreateShop(0);
			}
		}
		else
		{
			if (OnExit != null)
			{
				OnExit();
			}
			fadeOutEffect(0f);
		}
	}
}
