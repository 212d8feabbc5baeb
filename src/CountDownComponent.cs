using UnityEngine;

/// <summary>
/// A big number shown for a moment before a start (3, 2, 1...); it fades and goes away.
/// </summary>
public class CountDownComponent : MonoBehaviour
{
	public UILabel m_countLabel;
	public float m_showTime = 1f;

	public void setData(int value)
	{
		m_countLabel.text = value.ToString();
		TweenAlpha tw = TweenAlpha.Begin(gameObject, m_showTime, 0f);
		tw.from = 1f;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "OnShown";
	}

	void OnShown()
	{
		Destroy(gameObject);
	}
}
