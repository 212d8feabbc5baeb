using System;

/// <summary>
/// Celebrates a rebirth; m_onCompleteEvent runs when it closes.
/// </summary>
public class RebornDialog : CloseOnClickDialog
{
	public Action m_onCompleteEvent;

	protected override void DisposeImplement()
	{
		if (m_onCompleteEvent != null)
		{
			m_onCompleteEvent();
		}
		base.DisposeImplement();
	}
}
