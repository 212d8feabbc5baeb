using UnityEngine;

/// <summary>The "level up" banner with the new level; it plays once and removes itself.</summary>
public class LevelUpDirection : MonoBehaviour
{
	public UILabel m_levelLabel;
	public float m_showTime = 2f;
	public float m_fadeTime = 0.5f;

	public void setLevelUp(int level)
	{
		if (m_levelLabel != null)
			m_levelLabel.text = level.ToString();
		TweenAlpha tw = TweenAlpha.Begin(gameObject, m_fadeTime, 0f);
		tw.from = 1f;
		tw.delay = m_showTime;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "OnFaded";
	}

	void OnFaded()
	{
		Destroy(gameObject);
	}
}
