using System;
using UnityEngine;

/// <summary>
/// The wait for a free-for-all (or exploration) match: a background, the waiting text, and the exit
/// button; when matching fails it says so.
/// </summary>
public class FreeForAllWaiting : MonoBehaviour
{
	public Renderer m_background;
	public GameObject m_waitingObject;
	public GameObject m_failObject;
	public GameObject m_explorationTitle;
	public UIButton m_exitButton;

	Action m_onExit;

	public void SetWating(Material bgMaterial, Action onExit, bool isExploration)
	{
		m_background.material = bgMaterial;
		m_onExit = onExit;
		m_explorationTitle.SetActive(isExploration);
		m_waitingObject.SetActive(true);
		m_failObject.SetActive(false);
	}

	public void SetMatchingFail()
	{
		m_waitingObject.SetActive(false);
		m_failObject.SetActive(true);
	}

	/// <summary>
	/// The match was found: the wait goes away.
	/// </summary>
	public void OnClear()
	{
		Destroy(gameObject);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_exitButton.gameObject && m_onExit != null)
		{
			m_onExit();
		}
	}
}
