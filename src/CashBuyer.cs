using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Buys shop goods with real money: the server opens the purchase (IAPStart, giving a payload),
/// the store takes the payment, and the server checks the receipt and hands out the goods
/// (IAPEnd). A purchase paid but not yet checked is kept in PendingPurchases and checked again
/// by ProcessPendingPurchase. Without a store on the platform nothing is paid and the purchase
/// fails.
/// </summary>
public class CashBuyer
{
	private static CashBuyer s_instance;

	private readonly PendingPurchases m_pending = new PendingPurchases();
	private readonly HashSet<string> m_processing = new HashSet<string>();
	private IPurchaser m_purchaser;
	private string m_buyingProductID;

	/// <summary>Runs once the goods of a purchase have been handed out.</summary>
	public Action OnAllRewardProcessComplete;

	public static CashBuyer Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new CashBuyer();
			return s_instance;
		}
	}

	private IPurchaser Purchaser
	{
		get
		{
			if (m_purchaser == null && Application.platform == RuntimePlatform.Android)
				m_purchaser = new GooglePurchaser(OnPaid, OnPayFailed);
			return m_purchaser;
		}
	}

	/// <summary>Forgets the purchases being checked, e.g. after a reconnect.</summary>
	public void ClearProcessingStates()
	{
		m_processing.Clear();
		m_buyingProductID = null;
	}

	/// <summary>Sends the paid but unchecked purchases to the server again.</summary>
	public void ProcessPendingPurchase()
	{
		foreach (PendingPurchaseData data in new List<PendingPurchaseData>(m_pending.dictionary.Values))
		{
			if (data.purchaseResult.Success)
				SendEnd(data);
		}
	}

	/// <summary>Starts buying the goods of that shop entry.</summary>
	public void CashBuyProcess(int shopTableID)
	{
		if (m_buyingProductID != null)
			return;
		WrapShopItemInfo shopItem = Engine.Instance.ShopDataManager.GetShopItem(shopTableID);
		if (shopItem == null || Purchaser == null || !Purchaser.CanBuy(shopItem.Info.GetProductID()))
		{
			Fail();
			return;
		}
		string productID = shopItem.Info.GetProductID();
		m_buyingProductID = productID;

		var packet = new IAPStartRequestPacket();
		packet.ShopTableID = shopTableID;
		EventInfoManager.Element element;
		packet.IsEventGoods = Engine.Instance.EventInfoManager.FindShopEventInfo(shopTableID, out element);
		UIContainer host = Engine.Instance.UIContainer;
		host.BlockScreen(false, 3.0f);
		var boomerang = new PacketBoomerangForGameServer<IAPStartRequestPacket, IAPStartConfirmPacket>(packet);
		host.StartCoroutine(boomerang.Go(host, received =>
		{
			host.DisableDimmer();
			if (!received.IsSuccess)
			{
				m_buyingProductID = null;
				return;
			}
			m_pending.Set(productID, received.Payload);
			if (!Purchaser.Buy(productID, received.Payload.ToString()))
				OnPayFailed(productID, PurchaseFailureReason.Unknown);
		}, true, result =>
		{
			host.DisableDimmer();
			m_buyingProductID = null;
		}));
	}

	private void OnPaid(PurchaseParam param)
	{
		PendingPurchaseData data = m_pending.Get(param.productId);
		data.transactionId = param.transactionId;
		data.purchaseResult.Success = true;
		data.purchaseResult.Receipt = param.receipt;
		data.purchaseResult.CurrencyCode = param.currencyCode;
		data.purchaseResult.PriceString = param.price;
		m_pending.Set(param.productId, data);
		m_buyingProductID = null;
		SendEnd(data);
	}

	private void OnPayFailed(string productID, PurchaseFailureReason reason)
	{
		if (productID != null)
			m_pending.Remove(productID);
		m_buyingProductID = null;
		Fail();
	}

	private void SendEnd(PendingPurchaseData data)
	{
		if (!m_processing.Add(data.productId))
			return;
		var packet = new IAPEndRequestPacket();
		packet.PurchaseResult = data.purchaseResult;
		UIContainer host = Engine.Instance.UIContainer;
		var boomerang = new PacketBoomerangForGameServer<IAPEndRequestPacket, IAPEndConfirmPacket>(packet);
		host.StartCoroutine(boomerang.Go(host, received =>
		{
			m_processing.Remove(data.productId);
			if (!received.IsSuccess)
				return;
			if (Purchaser != null)
				Purchaser.FinishTransaction(data.productId, data.transactionId);
			m_pending.Remove(data.productId);
			ShopDataManager.ProcessShopResultProduct(received.ResultProduct);
			if (OnAllRewardProcessComplete != null)
				OnAllRewardProcessComplete();
		}, true, result => m_processing.Remove(data.productId)));
	}

	private static void Fail()
	{
		Engine.Instance.UIContainer.CreateNoticeDialog(NoticeType.Alert,
			UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));
	}
}
