using System;
using UnityEngine;

/// <summary>
/// One map of the dispatch menu: its name, text and state (the time it takes, or the dispatch
/// there); its button sends a character or brings one back, as the menu decides.
/// </summary>
public class DispatchMapRenderer : MonoBehaviour
{
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UILabel m_stateLabel;
	public UIButton m_button;

	DispatchMapTableInfo m_map;
	Action<DispatchMapTableInfo> m_onClick;

	public void SetData(DispatchMapTableInfo map, string state, bool enabled, Action<DispatchMapTableInfo> onClick)
	{
		m_map = map;
		m_onClick = onClick;
		m_nameLabel.text = map.m_Map_Name;
		m_descLabel.text = map.m_Map_Desc;
		m_stateLabel.text = state;
		m_button.isEnabled = enabled;
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_button.gameObject && m_onClick != null)
		{
			m_onClick(m_map);
		}
	}
}
