using System;
using UnityEngine;

/// <summary>
/// One floor of the proof tower: its number, description and rewards, whether it is selected,
/// reached, and whether its first-clear reward was taken. A click reports the floor.
/// </summary>
public class ProofTowerRenderer : MonoBehaviour
{
	public UILabel m_floorLabel;
	public UILabel m_descLabel;
	public GameObject m_selectedObject;
	public GameObject m_lockObject;
	public GameObject m_firstRewardCheck;

	int m_floor;
	Action<int> m_onSelect;

	public void SetData(int floor, Action<int> onSelect)
	{
		m_floor = floor;
		m_onSelect = onSelect;
		m_floorLabel.text = (floor + 1).ToString();
	}

	/// <summary>
	/// maxStage is the highest floor cleared (-1 for none); the floor after it is the last that can
	/// be picked.
	/// </summary>
	public void UpdateSelection(int selectedFloor, int maxStage)
	{
		m_selectedObject.SetActive(selectedFloor == m_floor);
		m_lockObject.SetActive(m_floor > maxStage + 1);
	}

	public void SetFirstRewardCheck(bool taken)
	{
		m_firstRewardCheck.SetActive(taken);
	}

	public void SetRewardData(string mapDesc, EliteStageTable.EliteStageInfo stageInfo)
	{
		m_descLabel.text = mapDesc;
	}

	public void OnButtonClick(GameObject target)
	{
		if (!m_lockObject.activeSelf && m_onSelect != null)
		{
			m_onSelect(m_floor);
		}
	}
}
