using System;
using UnityEngine;

/// <summary>
/// Celebrates a rebirth; m_onCompleteEvent runs when it closes.
/// </summary>
public class RebornDialog : DialogComponent
{
	public Action m_onCompleteEvent;

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}

	protected override void DisposeImplement()
	{
		if (m_onCompleteEvent != null)
		{
			m_onCompleteEvent();
		}
		base.DisposeImplement();
	}
}
