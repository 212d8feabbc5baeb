/*
 * Drives one shop purchase at a time through confirmation, inventory checks and either a cash
 * purchase or a server request. Trade stores the shop table ID with LockShopTableID, and later
 * steps read it from that shared field. A value of -1 means no purchase is pending. Trade checks
 * whether the item can be bought, and TryPurchase either goes straight on (cash) or opens a
 * confirm dialog whose OK calls ShopPacketBoomerang. ShopPacketBoomerang checks bag space and then
 * hands off to CashBuyer or sends ShopPurchaseRequestPacket. Every end path calls
 * UnLockShopTableID, which also drops the confirm callback, so a new Trade replaces any pending
 * state.
 */
using UnityEngine;
using System;
using ServerLibrary;
using ServerLibrary.Packets.LoginServer;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class ShopBuyProcess
{
	private MonoBehaviour m_targetMono;
	private Action<IPacket> m_ConFirmEvent;
	protected CashBuyer m_cashBuyer;

	public int SelectedShopTableID { get { return m_selectedShopTableID; } }

	private UIContainer m_uiContainer;

	private ShopType m_currentShopType;

	private int m_selectedShopTableID = -1;
	/// <summary>
	/// Takes the CashBuyer singleton and asks it to process a pending purchase as soon as the
	/// object is built.
	/// </summary>
	public ShopBuyProcess()
	{
		m_cashBuyer = CashBuyer.Instance;
		m_cashBuyer.ProcessPendingPurchase();
	}

	/// <summary>
	/// Fetches the engine's UI container on first use and caches it.
	/// </summary>
	private UIContainer UIContainer
	{
		get
		{
			if(m_uiContainer == null)
			{
				m_uiContainer = Engine.Instance.UIContainer;
			}
			return m_uiContainer;
		}
	}

	/// <summary>
	/// OnConfirm receives the server's confirm packet for non-cash purchases only; the cash path
	/// clears it without calling it.
	/// </summary>
	public void Trade(MonoBehaviour mono, ShopType type, ShopItemInfo shopItemInfo, Action<IPacket> OnConfirm = null)
	{
		m_targetMono = mono;
		m_currentShopType = type;

		LockShopTableID(shopItemInfo != null ? shopItemInfo.ShopTableID : -1);

		// Stored after locking, because the null case below unlocks and clears it again.
		m_ConFirmEvent = OnConfirm;

		if(shopItemInfo == null)
		{
			UnLockShopTableID();
			return;
		}

		// The unlock callback given to CanBuy clears the lock when CanBuy takes that path.
		if(Engine.Instance.InventoryManager.CanBuy(shopItemInfo, true, () => UnLockShopTableID()) == false)
		{
			return;
		}

		TryPurchase(shopItemInfo);
	}
	
	/// <summary>
	/// Cash items skip the confirm dialog and go straight to the purchase step.
	/// </summary>
	private void TryPurchase(ShopItemInfo shopItem)
	{
		if(shopItem.PurchaseType == PurchaseType.Cash)
		{
			ShopPacketBoomerang();
			return;
		}

		string noticeStr = string.Empty;

		if(shopItem.ProductType == ProductType.PackageCommon)
		{
			noticeStr = "[acaaa0]" + shopItem.NameText + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.BuyThisItem);
		}
		else if (shopItem.ProductType == ProductType.Gold)
		{
			// For gold products PackageItemID is used as the gold amount shown: base 1000 plus an
			// event value of 200 shows 1000 and 1200.
			int nShopItemPakageItemID = shopItem.PackageItemID;

			EventInfoManager.Element element;
			if(shopItem.GetEventElementInfo(out element) == true)
			{
				nShopItemPakageItemID += element.m_eventInfo.Value;
			}

			noticeStr = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopBuyGoldNotice,
				                          Util.GetCurrencyFormat(shopItem.PackageItemID),
				                          Util.GetCurrencyFormat(nShopItemPakageItemID));
		}
		else
		{
			noticeStr = "[acaaa0]" + shopItem.Desc + "\n" + shopItem.NameText + "\n" + UIStringDatas.GetStringData(UIStringDatas.StringData.BuyThisItem);
		}


		// Free items show the free-buy label with price "0" and a gold purchase type. In both
		// dialogs OK continues the purchase and cancel unlocks.
		if (shopItem.Price > 0)
			UIContainer.CreateGoodsDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.ItemBuy), UIStringDatas.GetStringData(UIStringDatas.StringData.Buy), noticeStr, shopItem.GetPriceString(), shopItem.PurchaseType, ShopPacketBoomerang, UnLockShopTableID, string.Empty);
		else
			UIContainer.CreateGoodsDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.ItemBuy), UIStringDatas.GetStringData(UIStringDatas.StringData.BuyFree), noticeStr, "0", PurchaseType.Gold, ShopPacketBoomerang, UnLockShopTableID, string.Empty);
	}

	/// <summary>
	/// Checks pet slots for pets and free bag slots for package and level-package items; other
	/// product types pass. A failed check also clears the lock.
	/// </summary>
	public bool IsRemainInven(ShopItemInfo shopItemInfo)
	{
		if (shopItemInfo.IsPet)
		{
			int nPetCount = PackageItemTable.Get(shopItemInfo.PackageItemID).BagCount;

			if(IsRemainPet(nPetCount) == false)
			{
				return false;
			}
		}
		else if(shopItemInfo.ProductType == ProductType.PackageItem)
		{
			int nPakageItemLength = PackageItemTable.Get(shopItemInfo.PackageItemID).BagCount;

			if(IsRemainInven(nPakageItemLength) == false)
			{
				return false;
			}
		}
		else if(shopItemInfo.ProductType == ProductType.LevelPackageItem)
		{
			int nLevelPakageItemLength = LevelPackageItemTable.Get(shopItemInfo.PackageItemID).BagCount;

			if(IsRemainInven(nLevelPakageItemLength) == false)
			{
				return false;
			}
		}

		return true;
	}

	private bool IsRemainInven(int itemLength)
	{
		if(Engine.Instance.InventoryManager.RemainInventoryCount < itemLength)
		{
			UnLockShopTableID();
			return false;
		}

		return true;
	}

	private bool IsRemainPet(int itemLength)
	{
		if(Engine.Instance.InventoryManager.RemainPetCount < itemLength)
		{
			UnLockShopTableID();
			return false;
		}

		return true;
	}

	public void LockShopTableID(int val)
	{
		m_selectedShopTableID = val;
	}
	
	public void UnLockShopTableID()
	{
		m_selectedShopTableID = -1;
		m_ConFirmEvent = null;
	}

	/// <summary>
	/// Does nothing if the lock was cleared before the dialog confirmed. Free slots are Total minus
	/// ItemCountInBag, so total 100, 95 used and a 6-item package gives 95 &gt; 94 and is blocked.
	/// The lock is then cleared, so the player must start the purchase again.
	/// </summary>
	private void ShopPacketBoomerang()
	{
		if (m_selectedShopTableID == -1)
		{
			return;
		}

		WrapShopItemInfo wrapShopItemInfo = Engine.Instance.ShopDataManager.GetShopItem(m_currentShopType, m_selectedShopTableID);
		PackageItemInfo packageItemInfo = PackageItemTable.Get(wrapShopItemInfo.Info.PackageItemID);

		if (packageItemInfo != null && Engine.Instance.InventoryManager.ItemCountInBag > Engine.Instance.InventoryManager.TotalInventoryCount - packageItemInfo.ItemCount)
		{
			int nNotEnoughItemCount = packageItemInfo.ItemCount;

			// Offers expansion only below the cap; either dialog leads to the inventory screen.
			if (IsPossibleInventoryExtention())
			{
				Engine.Instance.UIContainer.CreateExpandInventoryDialog(nNotEnoughItemCount, CreateInventoryDialog);
			}
			else
			{
				Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughInventoryEmptyArea), nNotEnoughItemCount), CreateInventoryDialog);
			}

			UnLockShopTableID();
			return;
		}

		if (wrapShopItemInfo.Info.PurchaseType == PurchaseType.Cash)
		{
			if (Engine.GuestLoginMode)
			{
				// Guests get a warning first; confirming continues the cash purchase and
				// cancelling clears the lock.
				var dialogComp = UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.GuestCashBuyNoticeStr), CashBuyProcess);
				dialogComp.OnCancel += UnLockShopTableID;
			}
			else
			{
				CashBuyProcess();
			}
		}
		else
		{
			BuyPacketSending();
		}
	}

	/// <summary>
	/// The cap is default slots plus max expansions times slots per expansion: 50 + 5 × 10 = 100.
	/// </summary>
	private bool IsPossibleInventoryExtention()
	{
		int nMaxInventoryCount = FormulaTable.Get(FormulaDataTitle.Default_Inventory_Count).Value + FormulaTable.Get(FormulaDataTitle.Max_Inventory_Expansion_Count).Value * FormulaTable.Get(FormulaDataTitle.Inventory_Add_Count).Value;

		return Engine.Instance.InventoryManager.TotalInventoryCount < nMaxInventoryCount;
	}

	/// <summary>
	/// Opens the inventory and fades the shop dialog to alpha 0 over 0.05 s; closing the inventory
	/// fades it back to 1 via OnDesposeInventory.
	/// </summary>
	private void CreateInventoryDialog()
	{
		var hudScene = Engine.Instance.UIContainer.HudScene.GetComponentInChildren<VillageHUDScene>();
		hudScene.showInventoryDialog(OnDesposeInventory);

		TweenAlpha.Begin(hudScene.transform.parent.GetComponentInChildren<ShopDialog>().gameObject, 0.05f, 0.0f);
	}

	private void OnDesposeInventory()
	{
		var hudScene = Engine.Instance.UIContainer.HudScene.GetComponentInChildren<VillageHUDScene>();
		TweenAlpha.Begin(hudScene.transform.parent.GetComponentInChildren<ShopDialog>().gameObject, 0.05f, 1.0f);
	}

	/// <summary>
	/// The table ID is handed to CashBuyer before the lock is cleared, because clearing it sets the
	/// ID to -1.
	/// </summary>
	private void CashBuyProcess()
	{
		m_cashBuyer.CashBuyProcess(m_selectedShopTableID);
		UnLockShopTableID();
	}

	private void BuyPacketSending()
	{
		Engine.Instance.UIContainer.BlockScreen(false, 3.0f);

		ShopPurchaseRequestPacket packet = new ShopPurchaseRequestPacket(m_selectedShopTableID);

		EventInfoManager.Element element;
		// The packet is flagged as event goods when event info is found for this table ID.
		packet.IsEventGoods = Engine.Instance.EventInfoManager.FindShopEventInfo(m_selectedShopTableID, out element);

		PacketBoomerangForGameServer<ShopPurchaseRequestPacket, ShopPurchaseConfirmPacket> boomerang = new PacketBoomerangForGameServer<ShopPurchaseRequestPacket, ShopPurchaseConfirmPacket>(packet, UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed), UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse), UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));
		// The request runs as a coroutine on the MonoBehaviour passed to Trade. Success goes to
		// ShopBuyConfirmPacket and failure to OnFailPacketReceive.
		m_targetMono.StartCoroutine(boomerang.Go(m_targetMono, ShopBuyConfirmPacket, true, OnFailPacketReceive));
	}

	private void OnFailPacketReceive(PacketBoomerangResult packet)
	{
		Engine.Instance.UIContainer.DisableDimmer();

		UnLockShopTableID();
	}

	private void ShopBuyConfirmPacket(ShopPurchaseConfirmPacket packet)
	{
		// The callback must run before UnLockShopTableID, which sets it to null.
		if (m_ConFirmEvent != null)
			m_ConFirmEvent(packet);

		Engine.Instance.UIContainer.DisableDimmer();

		UnLockShopTableID();

		AttendEventHelper.UpdatePurchaseInfo(packet.ResultProduct.PurchaseAttendInfos);
	}	
}
