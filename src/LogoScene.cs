using System;
using UnityEngine;

/// <summary>
/// The maker's logo shown first on the booting screen. Once it has been shown for m_showTime
/// seconds (and someone listens), OnEnd is raised, once each time it is shown.
/// </summary>
public class LogoScene : MonoBehaviour
{
	public float m_showTime = 2f;

	public event Action OnEnd;

	float m_elapsed;
	bool m_ended;

	void OnEnable()
	{
		m_elapsed = 0f;
		m_ended = false;
	}

	void Update()
	{
		if (m_ended)
		{
			return;
		}
		m_elapsed += Time.deltaTime;
		if (m_elapsed < m_showTime || OnEnd == null)
		{
			return;
		}
		m_ended = true;
		OnEnd();
	}
}
