using System;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// The guild's map: one button a place on it (its index goes to the click event), dragged around
/// by the background (the move event gets where it was dragged to).
/// </summary>
public class GuildMapRenderer : MonoBehaviour
{
	public UIButton[] m_placeButtons;
	public UILabel m_guildNameLabel;

	Action<int> m_onClick;
	Action<Vector3> m_onBackgroundMove;

	public void SetData(Action<int> onClick, Action<Vector3> onBackgroundMove, GuildInfo guildInfo)
	{
		m_onClick = onClick;
		m_onBackgroundMove = onBackgroundMove;
		m_guildNameLabel.text = guildInfo.GuildName;
	}

	public void OnButtonClick(GameObject target)
	{
		for (int i = 0; i < m_placeButtons.Length; i++)
		{
			if (target == m_placeButtons[i].gameObject && m_onClick != null)
			{
				m_onClick(i);
			}
		}
	}

	/// <summary>
	/// NGUI drag of the background.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
		if (m_onBackgroundMove != null)
		{
			m_onBackgroundMove(transform.localPosition);
		}
	}
}
