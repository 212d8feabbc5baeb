using System;
using UnityEngine;

/// <summary>
/// Raises the sweep tickets' maximum (nowMaxCount now): a count up to ExpandExtinctTicketTable's
/// highest, which the buy button hands on.
/// </summary>
public class PassTicketBuyDialog : PlusMinusBuyDialog
{
	int m_maxCount;
	Action<int> m_onConfirm;

	public void SetData(int nowMaxCount, Action<int> onConfirm)
	{
		m_maxCount = ExpandExtinctTicketTable.GetMaxCount() - nowMaxCount;
		m_count = Math.Min(1, m_maxCount);
		m_onConfirm = onConfirm;
		m_countLabel.text = m_count.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_plusButton.gameObject)
		{
			m_count = Math.Min(m_maxCount, m_count + 1);
		}
		else if (target == m_minusButton.gameObject)
		{
			m_count = Math.Max(1, m_count - 1);
		}
		else
		{
			if (target == m_buyButton.gameObject && m_onConfirm != null && m_count > 0)
			{
				m_onConfirm(m_count);
			}
			fadeOutEffect(0f);
			return;
		}
		m_countLabel.text = m_count.ToString();
	}
}
