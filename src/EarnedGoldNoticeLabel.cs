using UnityEngine;

/// <summary>"Gold earned" text over the HUD; it stays for the given time, fades out and goes away.</summary>
public class EarnedGoldNoticeLabel : MonoBehaviour
{
	public UILabel m_label;
	public float m_fadeTime = 0.5f;

	public void SetData(string data, float interpolationTime)
	{
		m_label.text = data;
		TweenAlpha tw = TweenAlpha.Begin(gameObject, m_fadeTime, 0f);
		tw.from = 1f;
		tw.delay = interpolationTime;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "OnFaded";
	}

	void OnFaded()
	{
		Destroy(gameObject);
	}
}
