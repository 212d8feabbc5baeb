using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A level mark ("Lv.30", or the guardian level past the cap) on a background that fits it.
/// </summary>
public class LevelBackground : MonoBehaviour
{
	public UILabel m_levelLabel;
	public UIWidget m_background;
	public int m_padding = 16;

	public void SetData(Level level)
	{
		m_levelLabel.text = Util.MakeReadableLevel(level);
		m_background.width = (int)m_levelLabel.printedSize.x + m_padding;
	}

	/// <summary>
	/// The width of the mark.
	/// </summary>
	public float GetSize()
	{
		return m_background.width;
	}
}
