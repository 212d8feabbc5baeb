using System;
using UnityEngine;

/// <summary>
/// Buys skill points: a count that the plus and minus buttons change (from the default), and the
/// buy button, which hands the count on.
/// </summary>
public class SkillPointBuyDialog : PlusMinusBuyDialog
{
	Action<int> m_onBuy;

	public void SetData(int defaultSp, Action<int> onClickBuyButton)
	{
		m_count = defaultSp;
		m_onBuy = onClickBuyButton;
		m_countLabel.text = m_count.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_plusButton.gameObject)
		{
			m_count++;
		}
		else if (target == m_minusButton.gameObject)
		{
			m_count = Math.Max(1, m_count - 1);
		}
		else
		{
			if (target == m_buyButton.gameObject && m_onBuy != null)
			{
				m_onBuy(m_count);
			}
			fadeOutEffect(0f);
			return;
		}
		m_countLabel.text = m_count.ToString();
	}
}
