using System;
using UnityEngine;

/// <summary>
/// Hands the events of a UI animation to code: the animation clip calls OnStarted, OnFinished and
/// OnAdditionalEvent(index) at its marks.
/// </summary>
public class UIAnimationEventTrigger : MonoBehaviour
{
	public Action<GameObject> onStartedEvent;
	public Action<GameObject> onFinishedEvent;
	public Action<GameObject>[] onAdditionalEvent = new Action<GameObject>[0];

	public void SetAddtionalEventCount(int count)
	{
		onAdditionalEvent = new Action<GameObject>[count];
	}

	public void OnStarted()
	{
		if (onStartedEvent != null)
		{
			onStartedEvent(gameObject);
		}
	}

	public void OnFinished()
	{
		if (onFinishedEvent != null)
		{
			onFinishedEvent(gameObject);
		}
	}

	public void OnAdditionalEvent(int index)
	{
		if (index < onAdditionalEvent.Length && onAdditionalEvent[index] != null)
		{
			onAdditionalEvent[index](gameObject);
		}
	}
}
