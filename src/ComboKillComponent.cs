using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The combo-kill result (title, kill count, reward) shown for a while on one of two backgrounds;
/// when it is over OnEventFinished runs once and is cleared.
/// </summary>
public class ComboKillComponent : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_infoLabel;
	public UILabel m_rewardLabel;
	public GameObject m_expBackground;
	public GameObject m_goldBackground;
	public float m_showTime = 2f;

	public Action OnEventFinished;

	public void SetData(string title, string info, string reward)
	{
		m_titleLabel.text = title;
		m_infoLabel.text = info;
		m_rewardLabel.text = reward;
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
			StartCoroutine(FinishLater());
		else
			Finish();
	}

	/// <summary>False: the experience background; true: the gold one.</summary>
	public void BackGroundState(bool isGold)
	{
		if (m_expBackground != null)
			m_expBackground.SetActive(!isGold);
		if (m_goldBackground != null)
			m_goldBackground.SetActive(isGold);
	}

	private IEnumerator FinishLater()
	{
		yield return new WaitForSeconds(m_showTime);
		Finish();
	}

	private void Finish()
	{
		Action finished = OnEventFinished;
		OnEventFinished = null;
		if (finished != null)
			finished();
	}
}
