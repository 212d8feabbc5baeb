using System;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

/// <summary>
/// The pet just bought, with a button to buy another of the same product at the same price.
/// </summary>
public class PetBuyResultDialog : DialogComponent
{
	public InventoryRenderer m_petRenderer;
	public UILabel m_priceLabel;
	public UIButton m_retryButton;

	int m_shopID;
	Action<int> m_retryPurchase;

	public void SetData(InventoryItem item)
	{
		m_petRenderer.setData(item, null);
	}

	/// <summary>
	/// retryCallback gets the shop ID to buy again.
	/// </summary>
	public void SetRetryPurchase(int shopID, int price, Action<int> retryCallback)
	{
		m_shopID = shopID;
		m_retryPurchase = retryCallback;
		m_priceLabel.text = Util.GetCurrencyFormat(price);
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_retryButton.gameObject && m_retryPurchase != null)
		{
			m_retryPurchase(m_shopID);
		}
		fadeOutEffect(0f);
	}
}
