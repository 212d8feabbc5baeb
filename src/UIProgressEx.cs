using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A progress bar that can run from one amount to another, where each whole unit is one full bar
/// (e.g. experience over levels): the bar shows the fraction and fills again for every unit passed.
/// </summary>
public class UIProgressEx : UIProgressBar
{
	/// <summary>
	/// Shows the fraction while it runs, when a format is given.
	/// </summary>
	public UILabel numberLabel;

	/// <summary>
	/// Runs the bar from from to to in duration seconds. OnEveryStepFinished is called each time the
	/// bar fills, OnAniFinished at the end.
	/// </summary>
	public void PlayProgress(float duration, float from, float to, string anumationNumberFormatify = null, Action OnEveryStepFinished = null, Action OnAniFinished = null)
	{
		StopAllCoroutines();
		StartCoroutine(Play(duration, from, to, anumationNumberFormatify, OnEveryStepFinished, OnAniFinished));
	}

	IEnumerator Play(float duration, float from, float to, string format, Action onStep, Action onFinished)
	{
		float elapsed = 0f;
		int step = Mathf.FloorToInt(from);
		while (true)
		{
			elapsed += Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			float amount = Mathf.Lerp(from, to, t);

			while (step < Mathf.FloorToInt(amount))
			{
				step++;
				value = 1f;
				if (onStep != null)
				{
					onStep();
				}
			}

			value = amount - Mathf.Floor(amount);
			if (amount == to && to > from && value == 0f)
			{
				value = 1f;
			}
			if (numberLabel != null && !string.IsNullOrEmpty(format))
			{
				numberLabel.text = value.ToString(format);
			}

			if (t >= 1f)
			{
				break;
			}
			yield return null;
		}

		if (onFinished != null)
		{
			onFinished();
		}
	}
}
