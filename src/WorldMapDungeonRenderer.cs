using System;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// One dungeon on the world map: its number, name and clear stars; a click on an open dungeon
/// reports its map.
/// </summary>
public class WorldMapDungeonRenderer : MonoBehaviour
{
	public UILabel m_numberLabel;
	public UILabel m_nameLabel;
	public UISprite[] m_stars;
	public UIButton m_button;
	public GameObject m_lockObject;

	MapID m_mapID;
	Action<MapID> m_onClick;

	/// <summary>
	/// clearLevel (0 to 2, Invalid: not cleared) is one star less than the stars earned there.
	/// </summary>
	public void setData(int index, MapTable.MapInfo info, bool enabled, MapClearLevel clearLevel, Action<MapID> onClick)
	{
		m_mapID = info.ID;
		m_onClick = onClick;
		m_numberLabel.text = (index + 1).ToString();
		m_nameLabel.text = info.DisplayName;
		m_button.isEnabled = enabled;
		m_lockObject.SetActive(!enabled);
		for (int i = 0; i < m_stars.Length; i++)
		{
			m_stars[i].gameObject.SetActive(i <= clearLevel.RawValue);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClick != null)
		{
			m_onClick(m_mapID);
		}
	}

	public void Dispose()
	{
		Destroy(gameObject);
	}
}
