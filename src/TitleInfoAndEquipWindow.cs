using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The title picked in the mission diary: its icon, name and text, and the button that takes its
/// reward or puts it on (the click reports the title).
/// </summary>
public class TitleInfoAndEquipWindow : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_icon;
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UIButton m_button;

	int m_titleIndex;
	Action<int> m_onClick;

	public void SetDate(TitleInfo info, Action<int> onClick)
	{
		m_titleIndex = info.Index;
		m_onClick = onClick;
		m_icon.SetTextureName(info.IconURL);
		m_nameLabel.text = info.Name;
		m_descLabel.text = info.Desc;
		m_button.isEnabled = onClick != null;
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClick != null)
		{
			m_onClick(m_titleIndex);
		}
	}
}
