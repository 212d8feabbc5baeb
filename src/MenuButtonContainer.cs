using UnityEngine;

/// <summary>
/// A row of HUD buttons on a background that stretches over the buttons shown.
/// </summary>
public class MenuButtonContainer : MonoBehaviour
{
	public UIWidget m_background;
	public UIGrid m_grid;
	public int m_padding = 20;

	/// <summary>
	/// Lays the shown buttons out and fits the background to them.
	/// </summary>
	public void UpdateStretchedBG()
	{
		m_grid.Reposition();
		int shown = 0;
		foreach (Transform child in m_grid.GetChildList())
		{
			if (child.gameObject.activeSelf)
			{
				shown++;
			}
		}
		m_background.width = (int)(shown * m_grid.cellWidth) + m_padding;
	}
}
