using System;
using UnityEngine;

/// <summary>
/// The crafting effect shown before the result; onFinished runs when it ends.
/// </summary>
public class MakingResultEffectDialog : DialogComponent
{
	public float m_effectTime = 1.5f;

	Action m_onFinished;

	public void SetData(Action onFinished)
	{
		m_onFinished = onFinished;
	}

	/// <summary>The effect plays from the dialog's start (its fade in) for m_effectTime, then it goes.</summary>
	protected override void Start()
	{
		base.Start();
		fadeOutEffect(m_effectTime);
	}

	protected override void DisposeImplement()
	{
		if (m_onFinished != null)
		{
			m_onFinished();
		}
		base.DisposeImplement();
	}
}
