using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;

/// <summary>
/// Base of the shops: a click on a product buys it through ShopBuyProcess; the server's answer
/// updates what the player owns, and the items received are shown (each shop shows its rewards).
/// </summary>
public abstract class ShopBaseDialog : DialogComponent
{
	protected ShopType m_currentShopType;

	protected ShopBuyProcess m_shopBuyProcess = new ShopBuyProcess();

	/// <summary>
	/// The rewards still to show, one at a time, by ShowReward.
	/// </summary>
	protected Queue<RewardInfo> m_rewardElements = new Queue<RewardInfo>();

	/// <summary>
	/// A product's card was clicked: buys that shop table ID.
	/// </summary>
	protected void OnShopClick(int shopTableID)
	{
		WrapShopItemInfo item = Engine.Instance.ShopDataManager.GetShopItem(m_currentShopType, shopTableID);
		m_shopBuyProcess.Trade(this, m_currentShopType, item != null ? item.Info : null, OnPurchaseConfirm);
	}

	void OnPurchaseConfirm(IPacket packet)
	{
		ShopBuyConfirmPacket((ShopPurchaseConfirmPacket)packet);
	}

	protected virtual void ShopBuyConfirmPacket(ShopPurchaseConfirmPacket packet)
	{
		if (packet.IsSuccess)
		{
			RecieveItemProcess(packet.ResultProduct);
		}
	}

	/// <summary>
	/// Applies the purchase to what the player owns.
	/// </summary>
	protected virtual void RecieveItemProcess(ShopResultProduct resultProduct)
	{
		ShopDataManager.ProcessShopResultProduct(resultProduct, m_currentShopType);
	}

	/// <summary>
	/// Shows the next reward of m_rewardElements.
	/// </summary>
	protected abstract void ShowReward();

	/// <summary>
	/// Shows the items the purchase gave, with a button to buy the product again.
	/// </summary>
	protected void UIRecieveItemResult(ShopResultProduct resultProduct, ShopItemInfo item)
	{
		UIContainer ui = Engine.Instance.UIContainer;
		if (resultProduct.InventoryItems != null && resultProduct.InventoryItems.Length == 1)
		{
			ui.CreateItemBuyResultDialog(resultProduct.InventoryItems[0], UIDefines.ItemRecieveType.Buy, OnShopClick, item.ShopTableID, item.PurchaseType, item.Price);
		}
		else if (resultProduct.InventoryItems != null && resultProduct.InventoryItems.Length > 1)
		{
			ui.CreateItemMultiBuyResultDialog(resultProduct.InventoryItems, OnShopClick, item.PurchaseType, item.Price, item.ShopTableID);
		}
		else if (resultProduct.StackInventoryItems != null && resultProduct.StackInventoryItems.Length == 1)
		{
			ui.CreateItemBuyResultDialog(resultProduct.StackInventoryItems[0], UIDefines.ItemRecieveType.Buy);
		}
		else if (resultProduct.StackInventoryItems != null && resultProduct.StackInventoryItems.Length > 1)
		{
			ui.CreateItemMultiBuyResultDialog(resultProduct.StackInventoryItems, OnShopClick, item.PurchaseType, item.Price, item.ShopTableID);
		}
	}
}
