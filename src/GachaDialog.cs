using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Shows what a draw (gacha) gave, one result a renderer; closing it hands the results to
/// onComplete. The draw-again button shows unless noRetry.
/// </summary>
public class GachaDialog : CloseOnClickDialog
{
	public RewardItemRenderer[] m_resultRenderers;
	public UIButton m_retryButton;

	GachaResult[] m_results;
	Action<GachaResult[]> m_onComplete;

	public void SetData(GachaResult[] gachaDatas, Action<GachaResult[]> onComplete, bool noRetry)
	{
		m_results = gachaDatas;
		m_onComplete = onComplete;
		m_retryButton.gameObject.SetActive(!noRetry);
		for (int i = 0; i < m_resultRenderers.Length; i++)
		{
			bool shown = i < gachaDatas.Length;
			m_resultRenderers[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_resultRenderers[i].SetData(gachaDatas[i]);
			}
		}
	}

	protected override void DisposeImplement()
	{
		if (m_onComplete != null)
		{
			m_onComplete(m_results);
		}
		base.DisposeImplement();
	}
}
