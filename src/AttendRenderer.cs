using UnityEngine;

/// <summary>
/// One day of the attendance board: its day, its reward (kind and amount), the "received" stamp
/// and the highlight of today.
/// </summary>
public class AttendRenderer : MonoBehaviour
{
	public UILabel m_dayLabel;
	public UISprite m_rewardSprite;
	public UILabel m_countLabel;
	public GameObject m_receivedStamp;
	public GameObject m_selectEffect;

	public void SetData(ProductType rewardType, int count)
	{
		m_rewardSprite.spriteName = rewardType.ToString();
		m_countLabel.text = "x" + count;
	}

	public void SetDay(int day)
	{
		m_dayLabel.text = day.ToString();
	}

	/// <summary>
	/// Stamps the day as received; animate plays the stamp coming down.
	/// </summary>
	public void RewardState(bool animate)
	{
		m_receivedStamp.SetActive(true);
		if (animate)
		{
			TweenScale tw = TweenScale.Begin(m_receivedStamp, 0.3f, Vector3.one);
			tw.from = Vector3.one * 2f;
		}
	}

	public void OnEnableSelectEffect(bool enable)
	{
		m_selectEffect.SetActive(enable);
	}
}
