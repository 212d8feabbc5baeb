using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Several items received at once, one renderer each, with a button to buy the same product again
/// (retryAction gets the shop ID) at its cost.
/// </summary>
public class ItemMultiBuyResultDialog : DialogComponent
{
	public InventoryRenderer[] m_itemRenderers;
	public UILabel m_costLabel;
	public UIButton m_retryButton;

	Action<int> m_retryAction;
	int m_shopID;

	public void SetData(InventoryItem[] items, Action<int> retryAction, PurchaseType type, int cost, int buyShopID)
	{
		ShowItems(items.Length, i => m_itemRenderers[i].setData(items[i], null));
		SetRetry(retryAction, cost, buyShopID);
	}

	public void SetData(StackInventoryItem[] items, Action<int> retryAction, PurchaseType type, int cost, int buyShopID)
	{
		ShowItems(items.Length, i => m_itemRenderers[i].setData(items[i], null));
		SetRetry(retryAction, cost, buyShopID);
	}

	/// <summary>Shows the first count renderers, each filled by fill(its index), and hides the rest.</summary>
	void ShowItems(int count, Action<int> fill)
	{
		for (int i = 0; i < m_itemRenderers.Length; i++)
		{
			bool shown = i < count;
			m_itemRenderers[i].gameObject.SetActive(shown);
			if (shown)
			{
				fill(i);
			}
		}
	}

	void SetRetry(Action<int> retryAction, int cost, int buyShopID)
	{
		m_retryAction = retryAction;
		m_shopID = buyShopID;
		m_costLabel.text = cost.ToString();
		m_retryButton.gameObject.SetActive(retryAction != null && buyShopID >= 0);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_retryButton.gameObject && m_retryAction != null)
		{
			m_retryAction(m_shopID);
		}
		fadeOutEffect(0f);
	}
}
