using System;
using UnityEngine;

/// <summary>
/// Picks the group of a crafting snapshot: one button a group ID; the group picked goes to
/// onClickRenderer.
/// </summary>
public class MakingTypeSelectDialog : DialogComponent
{
	public UIButton[] m_groupButtons;
	public UILabel[] m_groupLabels;

	int[] m_groupIDs = new int[0];
	Action<int> m_onClick;

	public void SetData(int[] groupIDs, Action<int> onClickRenderer)
	{
		m_groupIDs = groupIDs;
		m_onClick = onClickRenderer;
		for (int i = 0; i < m_groupButtons.Length; i++)
		{
			bool shown = i < groupIDs.Length;
			m_groupButtons[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_groupLabels[i].text = groupIDs[i].ToString();
			}
		}
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_groupButtons.Length && i < m_groupIDs.Length; i++)
		{
			if (target == m_groupButtons[i].gameObject && m_onClick != null)
			{
				m_onClick(m_groupIDs[i]);
			}
		}
		fadeOutEffect(0f);
	}
}
