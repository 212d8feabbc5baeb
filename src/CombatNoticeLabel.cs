using System;
using UnityEngine;

/// <summary>
/// A notice across the combat HUD (title, subtitle, and on the first notice of a map the map
/// mission list); it stays for a while, fades and is destroyed, then OnDestroyDelegate runs.
/// </summary>
public class CombatNoticeLabel : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_subTitleLabel;
	public GameObject m_missionRoot;
	public UILabel m_missionTitleLabel;
	public UILabel m_missionLabel;
	public float m_showTime = 2f;

	public Action OnDestroyDelegate;

	public void setData(string data, string subTitle, string titleKey, string[] mapmissions, float duration)
	{
		m_titleLabel.text = data;
		if (m_subTitleLabel != null)
			m_subTitleLabel.text = subTitle ?? string.Empty;
		bool hasMissions = mapmissions != null && mapmissions.Length > 0;
		if (m_missionRoot != null)
			m_missionRoot.SetActive(hasMissions);
		if (hasMissions)
		{
			if (m_missionTitleLabel != null)
				m_missionTitleLabel.text = titleKey ?? string.Empty;
			if (m_missionLabel != null)
				m_missionLabel.text = string.Join("\n", mapmissions);
		}
		TweenAlpha tw = TweenAlpha.Begin(gameObject, duration, 0f);
		tw.from = 1f;
		tw.delay = m_showTime;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "OnFaded";
	}

	void OnFaded()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (OnDestroyDelegate != null)
			OnDestroyDelegate();
	}
}
