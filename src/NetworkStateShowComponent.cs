using UnityEngine;

/// <summary>Signal bars: of the bar sprites, as many are lit as the strength (0 to 1) covers.</summary>
public class NetworkStateShowComponent : MonoBehaviour
{
	public UISprite[] m_bars;

	public void SetData(float percentage)
	{
		if (m_bars == null)
			return;
		int lit = Mathf.CeilToInt(Mathf.Clamp01(percentage) * m_bars.Length);
		for (int i = 0; i < m_bars.Length; i++)
			m_bars[i].alpha = i < lit ? 1f : 0.2f;
	}
}
