using System;
using UnityEngine;

/// <summary>
/// The drop-down that picks the world map's difficulty level: its list opens above the dialog, and
/// a pick up to the limit goes to the change event.
/// </summary>
public class WorldmapLevelSelectToggle : MonoBehaviour
{
	public UIToggle m_openToggle;
	public UIPanel m_listPanel;
	public UIButton[] m_levelButtons;
	public UILabel m_selectedLabel;

	Action<int> m_onChange;
	int m_selectedIndex;

	public int SelectedToggleIndex
	{
		get { return m_selectedIndex; }
		set
		{
			m_selectedIndex = value;
			m_selectedLabel.text = (value + 1).ToString();
		}
	}

	/// <summary>
	/// depth puts the open list above the dialog; levelLimit is the highest level that can be
	/// picked.
	/// </summary>
	public void SetData(int depth, int levelLimit, Action<int> onChange)
	{
		m_listPanel.depth = depth;
		m_onChange = onChange;
		for (int i = 0; i < m_levelButtons.Length; i++)
		{
			m_levelButtons[i].isEnabled = i <= levelLimit;
		}
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_levelButtons.Length; i++)
		{
			if (target == m_levelButtons[i].gameObject)
			{
				SelectedToggleIndex = i;
				ForceCloseToggle();
				if (m_onChange != null)
				{
					m_onChange(i);
				}
			}
		}
	}

	public void ForceCloseToggle()
	{
		m_openToggle.value = false;
	}

	public void Dispose()
	{
		Destroy(gameObject);
	}
}
