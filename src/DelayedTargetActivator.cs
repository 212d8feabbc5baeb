using System;
using System.Collections;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Runs an action on a target after a delay, then removes its own object; each delayed action
/// has its own object, so they time out independently.
/// </summary>
public class DelayedTargetActivator : MonoBehaviour
{
	public void Play(float delay, ITarget target, Action<ITarget> action)
	{
		StartCoroutine(Run(delay, target, action));
	}

	private IEnumerator Run(float delay, ITarget target, Action<ITarget> action)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		if (action != null)
			action(target);
		Destroy(gameObject);
	}
}
