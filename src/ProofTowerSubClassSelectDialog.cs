using System;
using UnityEngine;
using Assets.Script.Engine;

/// <summary>
/// Picks the second character (tag partner) for the proof tower: one button a class; the class
/// picked goes to the select event.
/// </summary>
public class ProofTowerSubClassSelectDialog : DialogComponent
{
	public UIButton[] m_classButtons;
	public GameObject[] m_selectedMarks;

	Action<int> m_onSelectClass;

	/// <summary>
	/// subClassID is the class chosen now (marked), -1 for none.
	/// </summary>
	public void SetData(int subClassID, Action<int> onSelectClass)
	{
		m_onSelectClass = onSelectClass;
		for (int i = 0; i < m_classButtons.Length; i++)
		{
			m_classButtons[i].isEnabled = Engine.Instance.GetPlayerInfo(i) != null;
			m_selectedMarks[i].SetActive(i == subClassID);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_classButtons.Length; i++)
		{
			if (target == m_classButtons[i].gameObject && m_onSelectClass != null)
			{
				m_onSelectClass(i);
			}
		}
		fadeOutEffect(0f);
	}
}
