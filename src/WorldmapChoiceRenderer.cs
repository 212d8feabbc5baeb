using UnityEngine;

/// <summary>
/// One world map in the world map choice: its name, the stars earned at the level picked, whether
/// it is the one shown, and a download mark when its part is not installed.
/// </summary>
public class WorldmapChoiceRenderer : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_starLabel;
	public UILabel m_levelLabel;
	public GameObject m_selectedObject;
	public GameObject m_downloadMark;

	public void SetData(bool selected, string title, string stars, int level, bool installed)
	{
		m_selectedObject.SetActive(selected);
		m_titleLabel.text = title;
		m_starLabel.text = stars;
		m_levelLabel.text = level.ToString();
		m_downloadMark.SetActive(!installed);
	}
}
