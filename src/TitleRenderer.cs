using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// One title (designation) in the mission diary: its icon, name and progress; a click reports the
/// title's index.
/// </summary>
public class TitleRenderer : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_icon;
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UILabel m_countLabel;
	public GameObject m_completeMark;
	public UITable m_table;
	public UIButtonIdentifier m_Identifier;

	/// <summary>
	/// The title this row shows.
	/// </summary>
	public TitleInfo m_selectedTitleInfo;

	Action<int> m_onClick;

	public void SetData(TitleInfo info, Action<int> onClick)
	{
		m_selectedTitleInfo = info;
		m_onClick = onClick;
		m_icon.SetTextureName(info.IconURL);
		m_nameLabel.text = info.Name;
		m_descLabel.text = info.Desc;
		m_countLabel.text = info.nowCount + "/" + info.RepeatCount;
		m_completeMark.SetActive(info.TitleState != 0);
	}

	/// <summary>
	/// Lays the row's texts out again after they changed size.
	/// </summary>
	public void RepositionTitles()
	{
		m_table.Reposition();
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClick != null)
		{
			m_onClick(m_selectedTitleInfo.Index);
		}
	}
}
