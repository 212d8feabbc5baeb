using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen cover that takes the touches while it is shown. BlockScreen shows it at once;
/// after delaySec it darkens (when dim) and calls onDimmed; with a duration it goes away that long
/// after and calls onCleared, without one it stays until hidden.
/// </summary>
public class Dimmer : MonoBehaviour
{
	[SerializeField]
	float m_dimAlpha = 0.5f;

	Coroutine m_block;

	public void BlockScreen(bool dim, float delaySec, float? durationSec, Action onDimmed, Action onCleared)
	{
		gameObject.SetActive(true);
		if (m_block != null)
		{
			StopCoroutine(m_block);
		}
		m_block = StartCoroutine(Block(dim, delaySec, durationSec, onDimmed, onCleared));
	}

	IEnumerator Block(bool dim, float delaySec, float? durationSec, Action onDimmed, Action onCleared)
	{
		TweenAlpha.Begin(gameObject, 0f, 0f);
		if (delaySec > 0f)
		{
			yield return new WaitForSeconds(delaySec);
		}

		if (dim)
		{
			TweenAlpha.Begin(gameObject, 0.2f, m_dimAlpha);
		}
		if (onDimmed != null)
		{
			onDimmed();
		}

		if (durationSec.HasValue)
		{
			yield return new WaitForSeconds(durationSec.Value);
			m_block = null;
			gameObject.SetActive(false);
			if (onCleared != null)
			{
				onCleared();
			}
		}
	}
}
