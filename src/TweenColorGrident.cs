using UnityEngine;

/// <summary>
/// Moves a label's gradient colours; the gradient type picks the pair of colours.
/// </summary>
public class TweenColorGrident : MonoBehaviour
{
	public Color[] m_topColors = new Color[0];
	public Color[] m_bottomColors = new Color[0];
	public float m_speed = 1f;

	int m_type;
	UILabel m_label;

	public int SetGridentType
	{
		set { m_type = value; }
	}

	void Update()
	{
		if (m_label == null)
		{
			m_label = GetComponent<UILabel>();
		}
		if (m_label == null || m_type >= m_topColors.Length || m_type >= m_bottomColors.Length)
		{
			return;
		}
		float t = Mathf.PingPong(Time.time * m_speed, 1f);
		m_label.gradientTop = Color.Lerp(m_topColors[m_type], m_bottomColors[m_type], t);
		m_label.gradientBottom = Color.Lerp(m_bottomColors[m_type], m_topColors[m_type], t);
	}
}
