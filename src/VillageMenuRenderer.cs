using System;
using UnityEngine;

/// <summary>
/// One button of the village's slide menu: its icon, name, identifier for the tutorial guide, and
/// the new and count marks. A click reports the button's index.
/// </summary>
public class VillageMenuRenderer : MonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_nameLabel;
	public UIButton m_button;
	public UIButtonIdentifier m_identifier;
	public GameObject m_newIcon;
	public GameObject m_countIcon;
	public UILabel m_countLabel;

	int m_index;
	Action<int> m_onClick;

	public void SetData(int index, CommonMenuBarRendererDatas data, Action<int> onClick)
	{
		m_index = index;
		m_onClick = onClick;
		m_iconSprite.spriteName = data.IconURL;
		m_nameLabel.text = data.MenuName;
		m_button.isEnabled = data.ButtonEnabled;
		m_identifier.SetIdentifier(data.ButtonIdentifier);
		EventDelegate.Set(m_button.onClick, OnClick);
		DisplayNewIcon(false);
		DisplayCountIcon(0);
	}

	public void DisplayNewIcon(bool show)
	{
		m_newIcon.SetActive(show);
	}

	/// <summary>
	/// Shows the count mark with that number; 0 hides it.
	/// </summary>
	public void DisplayCountIcon(int count)
	{
		m_countIcon.SetActive(count > 0);
		m_countLabel.text = count.ToString();
	}

	void OnClick()
	{
		if (m_onClick != null)
		{
			m_onClick(m_index);
		}
	}
}
