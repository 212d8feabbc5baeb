using UnityEngine;

/// <summary>
/// The speech bubble over a creature: a line shown for a while (a new one replaces the old one
/// only when asked to), or a lasting state line.
/// </summary>
public class SpeechBubbleContainer : MonoBehaviour
{
	public UILabel m_label;
	public GameObject m_bubble;

	private float m_remainTime;
	private bool m_stateShown;

	public void CreateSpeechBubble(string speech, float delayTime, bool overridePrevious)
	{
		if (!overridePrevious && m_remainTime > 0f)
			return;
		m_stateShown = false;
		m_remainTime = delayTime;
		Show(speech);
	}

	/// <summary>A line that stays until turned off.</summary>
	public void StateDisplayBubble(bool state, string speech)
	{
		m_stateShown = state;
		m_remainTime = 0f;
		if (state)
			Show(speech);
		else
			HideBubble();
	}

	public void HideBubble()
	{
		m_remainTime = 0f;
		if (m_bubble != null)
			m_bubble.SetActive(false);
	}

	public void Clear()
	{
		m_stateShown = false;
		HideBubble();
		Destroy(gameObject);
	}

	private void Show(string speech)
	{
		if (m_label != null)
			m_label.text = speech;
		if (m_bubble != null)
			m_bubble.SetActive(true);
	}

	private void Update()
	{
		if (m_stateShown || m_remainTime <= 0f)
			return;
		m_remainTime -= Time.deltaTime;
		if (m_remainTime <= 0f)
			HideBubble();
	}
}
