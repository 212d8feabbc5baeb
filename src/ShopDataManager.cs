/*
 * Keeps the client's shop catalog as four item lists (normal, guild, black market, gacha), along
 * with per-product purchase and open state keyed by shop id, tab names, sequential popup products
 * and mileage. Items are added through AddShopItemInfos, and SetTabGroup then derives the tab
 * names. GetAvailableItemList, GetTabGroupRibbons and GetFreeItemTabGroups filter by tab index,
 * player level, class and product state. Product state arrives with relative timers, which
 * ProcessPacketShopProductStateInfos converts to absolute Unix times so that
 * UpdateAllShopProductStateInfos can compare them with the clock. The static
 * ProcessShopResultProduct applies a purchase result to currencies, tickets, mail and mileage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Engine;
using ServerLibrary.Packets;

public class ShopDataManager
{
	public const int GEM_28DAYS_SHOP_TABLE_ID = 7000001;

	public const int GROWTH_PACKAGE_SPECIAL_1_SHOP_TABLE_ID = 1000004;

	public const int GROWTH_PACKAGE_SPECIAL_2_SHOP_TABLE_ID = 1000005;

	public const int GROWTH_PACKAGE_SPECIAL_1_MISSION_ID = 12013;

	public const int GROWTH_PACKAGE_SPECIAL_2_MISSION_ID = 12025;

	public const int GROWTH_PACKAGE_BASE_MISSIONID = 17001;

	/// <summary>
	/// Set by ProcessShopResultProduct. Defence, league and free-for-all hold the change against
	/// the previous count, while raid and guild battle hold the result's receive fields as given.
	/// </summary>
	public static int DefenceTicketCountValue;

	public static int LeagueTicketCountValue;

	public static int FfaTicketCountValue;

	public static int RaidTicketCountValue;

	public static int GuildBattlbeTicketCountValue;

	public static int GROWTH_PACKAGE_1_REQUIRE_LEVEL = 10;

	public static int GROWTH_PACKAGE_2_REQUIRE_LEVEL = 46;

	/// <summary>
	/// The tab name arrays are static, so all instances share them, whereas the item lists belong
	/// to each instance. Each array stays null until SetTabGroup runs for its shop type.
	/// </summary>
	private static string[] m_shopTabInfos;

	private static string[] m_guildShopTabInfos;

	private static string[] m_blackMarketShopTabInfos;

	private static string[] m_gachaMarketShopTableInfos;

	private readonly List<WrapShopItemInfo> m_shopItemInfos = new List<WrapShopItemInfo>();

	private readonly List<WrapShopItemInfo> m_guildShopItemInfos = new List<WrapShopItemInfo>();

	private readonly List<WrapShopItemInfo> m_blackMarketShopItemInfos = new List<WrapShopItemInfo>();

	private readonly List<WrapShopItemInfo> m_gachaMarketShopItemInfos = new List<WrapShopItemInfo>();

	/// <summary>
	/// Keyed by ShopID. After ProcessPacketShopProductStateInfos, the timer fields hold absolute
	/// Unix seconds, and 0 means no timer.
	/// </summary>
	private readonly Dictionary<int, ShopProductStateInfo> m_shopProductStateInfo = new Dictionary<int, ShopProductStateInfo>();

	/// <summary>
	/// A value of -1 means nothing has been received yet. The setters use this to seed the matching
	/// old value.
	/// </summary>
	private static int m_mileagePoint = -1;

	private static int m_mileageRewardStep = -1;

	private static int m_oldMileagePoint = -1;

	private static int m_oldMileageRewardStep = -1;

	private List<SequentialShopProduct> _sequentialShopProducts = new List<SequentialShopProduct>();

	/// <summary>
	/// Both shown-id lists keep each id once, and the refresh methods clear them.
	/// </summary>
	private List<int> shownPopupStoreItemIds = new List<int>();

	private List<int> shownMiltipleCRMStoreIds = new List<int>();

	/// <summary>
	/// Copies the server's totals into the managers. Guild points are applied only for the guild
	/// shop and only when 0 or more.
	/// </summary>
	public static void ProcessShopResultProduct(ShopResultProduct resultProduct, ShopType shopType = ShopType.Normal)
	{
		Engine.Instance.InventoryManager.CurrentGold = resultProduct.Gold;
		Engine.Instance.InventoryManager.CurrentGem = resultProduct.Gem;
		Engine.Instance.InventoryManager.CurrentHonor = resultProduct.HonorPoint;
		Engine.Instance.InventoryManager.CurrentAkkad = resultProduct.Akkad;
		if (shopType == ShopType.Guild && 0 <= resultProduct.GuildPoint)
		{
			Engine.Instance.GuildManager.UpdateMyGuildPoint(resultProduct.GuildPoint);
		}
		if (resultProduct.MailBoxInfos.Length > 0)
		{
			Engine.Instance.MailBoxManager.Refresh(resultProduct.MailBoxInfos);
		}
		int userTicketCount = Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE);
		// A count of -1 means the result carries no PVE ticket data. An equal count is also
		// skipped.
		if (resultProduct.TicketCount != -1 && resultProduct.TicketCount != userTicketCount)
		{
			UserTicketInfo userTicketInfo = new UserTicketInfo();
			userTicketInfo.UserTicketType = UserTicketType.PVE;
			userTicketInfo.TicketCount = resultProduct.TicketCount;
			userTicketInfo.RemainSec = resultProduct.TicketRemainSec;
			Engine.Instance.TicketManager.Set(userTicketInfo.UserTicketType, userTicketInfo);
		}
		// These differences must be computed before the Set calls below overwrite the stored
		// counts. For example, holding 3 defence tickets and receiving a total of 5 stores 2.
		DefenceTicketCountValue = resultProduct.DefenceTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.DEFENCE);
		FfaTicketCountValue = resultProduct.FfaTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.FREE_FOR_ALL);
		LeagueTicketCountValue = resultProduct.LeagueTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.PVP);
		RaidTicketCountValue = resultProduct.RaidTicketCountReceive;
		GuildBattlbeTicketCountValue = resultProduct.GuildBattleTicketCountReceive;
		TicketInfo ticketInfo = new TicketInfo();
		ticketInfo.TicketType = TicketType.DEFENCE;
		ticketInfo.TicketCount = resultProduct.DefenceTicketCount;
		ticketInfo.RemainSec = resultProduct.DefenceTicketRemainTime;
		Engine.Instance.TicketManager.Set(ticketInfo.TicketType, ticketInfo);
		TicketInfo ticketInfo2 = new TicketInfo();
		ticketInfo2.TicketType = TicketType.FREE_FOR_ALL;
		ticketInfo2.TicketCount = resultProduct.FfaTicketCount;
		ticketInfo2.RemainSec = resultProduct.FfaTicketRemainTime;
		Engine.Instance.TicketManager.Set(ticketInfo2.TicketType, ticketInfo2);
		TicketInfo ticketInfo3 = new TicketInfo();
		ticketInfo3.TicketType = TicketType.PVP;
		ticketInfo3.TicketCount = resultProduct.LeagueTicketCount;
		ticketInfo3.RemainSec = resultProduct.LeagueTicketRemainTime;
		Engine.Instance.TicketManager.Set(ticketInfo3.TicketType, ticketInfo3);
		// Raid and guild battle counts are written only when their data objects exist, and the
		// matching UI counters are refreshed with them.
		if (Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData != null)
		{
			Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.TicketCount = resultProduct.RaidTicketCount;
			Engine.Instance.UIContainer.updateUIRaidTicketCount();
		}
		if (Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData != null)
		{
			Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.TicketCount = resultProduct.GuildBattleTicketCount;
			Engine.Instance.UIContainer.updateUIGuildTicketCount();
		}
		if (resultProduct.InventoryItems.Length != 0)
		{
			Engine.Instance.InventoryManager.AddOrAppendItem(resultProduct.InventoryItems, true, true, false);
		}
		// Only positive mileage reaches SetMileagePoint, so a 0 in the result leaves the stored
		// point and old point unchanged.
		if (resultProduct.MileagePoint > 0)
		{
			SetMileagePoint(resultProduct.MileagePoint);
		}
	}

	/// <summary>
	/// Replaces the whole list; it does not merge. GetNeedToOpenPopupStore scans it in this order.
	/// </summary>
	public void SetSequentialShopProduct(IList<SequentialShopProduct> products)
	{
		_sequentialShopProducts.Clear();
		_sequentialShopProducts.AddRange(products);
	}

	public IList<SequentialShopProduct> GetSequentialShopProduct()
	{
		// This is a read-only view of the live list, so later calls to SetSequentialShopProduct
		// show through it.
		return _sequentialShopProducts.AsReadOnly();
	}

	private List<WrapShopItemInfo> GetCurrentShopTypeList(ShopType type)
	{
		switch (type)
		{
		case ShopType.Guild:
			return m_guildShopItemInfos;
		case ShopType.BlackMarket:
			return m_blackMarketShopItemInfos;
		case ShopType.Gacha:
			return m_gachaMarketShopItemInfos;
		default:
			// For the normal shop this may be a freshly filtered list, so additions to it would be
			// lost.
			return GetNormalWrappedShopInfos();
		}
	}

	public void AddShopItemInfos(ShopType type, WrapShopItemInfo info)
	{
		// The normal shop adds straight to m_shopItemInfos rather than through
		// GetCurrentShopTypeList, whose iOS review branch returns a temporary copy.
		List<WrapShopItemInfo> currentShopTypeList = (type == ShopType.Guild || type == ShopType.BlackMarket || type == ShopType.Gacha) ? GetCurrentShopTypeList(type) : m_shopItemInfos;
		currentShopTypeList.Add(info);
	}

	/// <summary>
	/// EventTypeIndex is used as a shop table id here. A product waiting for its purchase count to
	/// reset becomes available, and its linked product, if there is one, is closed.
	/// </summary>
	public void OnAddedEventInfo(EventInfo eventInfo)
	{
		if (eventInfo.ServerEventType != ServerEventType.Shop_Free_Count)
		{
			return;
		}
		WrapShopItemInfo shopItem = GetShopItem(eventInfo.EventTypeIndex);
		if (shopItem == null)
		{
			return;
		}
		ShopProductStateInfo info;
		if (shopItem.Info.GetShopProductStateInfo(out info) && info.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET)
		{
			info.PurchaseState = ShopProductPurchaseState.SHOP_PRODUCT_STATE_AVAILABLE;
			SetShopProductStateInfo(info);
			if (shopItem.Info.HasLinkShopItem())
			{
				WrapShopItemInfo shopItem2 = GetShopItem(shopItem.Info.LinkTableID);
				ShopProductStateInfo info2;
				if (shopItem2 != null && shopItem2.Info.GetShopProductStateInfo(out info2))
				{
					info2.OpenState = ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_CLOSED;
					SetShopProductStateInfo(info2);
				}
			}
		}
	}

	/// <summary>
	/// The tab must match and the item must be flagged for display. Items marked DisplayOldClass
	/// appear only when the player's class id is 2 or lower.
	/// </summary>
	public WrapShopItemInfo[] GetAvailableItemList(ShopType shopType, int tabType)
	{
		int value = Engine.Instance.PlayerInfo.Level.RawValue;
		List<int> linkItemList = new List<int>();
		List<WrapShopItemInfo> list = new List<WrapShopItemInfo>();
		List<WrapShopItemInfo> currentShopTypeList = GetCurrentShopTypeList(shopType);
		// On an iOS review server GetNormalTabGroup drops tab 6, so a caller's index 6 refers to
		// the tab stored as 7.
		if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview && tabType == 6)
		{
			tabType = 7;
		}
		for (int i = 0; i < currentShopTypeList.Count; i++)
		{
			WrapShopItemInfo wrapShopItemInfo = currentShopTypeList[i];
			if (wrapShopItemInfo.Info.Display_Flag && wrapShopItemInfo.Info.TabGroup == tabType && (!wrapShopItemInfo.Info.DisplayOldClass || Engine.Instance.Player.ClassID <= 2))
			{
				ShopProductStateInfo info;
				// Products with state that cannot be displayed, or that are out of stock, are
				// skipped.
				if (wrapShopItemInfo.Info.GetShopProductStateInfo(out info) && !info.CanDisplayProduct())
				{
					continue;
				}
				if (info.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_OUT_OF_STOCK)
				{
					continue;
				}
				if (wrapShopItemInfo.Info.HasLinkShopItem())
				{
					linkItemList.Add(wrapShopItemInfo.Info.LinkTableID);
				}
				// A RequireMinLevel of -1 lets the item through at any level. Otherwise the level
				// must fall in [min, max]; for example, level 20 passes 10..30 and fails 25..30.
				bool flag = wrapShopItemInfo.Info.RequireMinLevel <= value && wrapShopItemInfo.Info.RequireMaxLevel >= value;
				if (wrapShopItemInfo.Info.RequireMinLevel == -1 || flag)
				{
					list.Add(wrapShopItemInfo);
				}
			}
		}
		// Any item that another shown item links to is removed, so only the linking item appears.
		// This holds even when the linked item came earlier in the list.
		list.RemoveAll((WrapShopItemInfo info) => linkItemList.Contains(info.Info.ShopTableID));
		return list.ToArray();
	}

	public WrapShopItemInfo GetShopItem(ShopType type, int tableID)
	{
		List<WrapShopItemInfo> currentShopTypeList = GetCurrentShopTypeList(type);
		for (int i = 0; i < currentShopTypeList.Count; i++)
		{
			if (currentShopTypeList[i].Info.ShopTableID == tableID)
			{
				return currentShopTypeList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Searches guild, then black market, then normal, then gacha, so the first list holding the id
	/// wins. The normal search goes through the iOS review filter.
	/// </summary>
	public WrapShopItemInfo GetShopItem(int tableID)
	{
		WrapShopItemInfo wrapShopItemInfo = GetShopItem(ShopType.Guild, tableID);
		if (wrapShopItemInfo == null)
		{
			wrapShopItemInfo = GetShopItem(ShopType.BlackMarket, tableID);
		}
		if (wrapShopItemInfo == null)
		{
			wrapShopItemInfo = GetShopItem(ShopType.Normal, tableID);
		}
		if (wrapShopItemInfo == null)
		{
			wrapShopItemInfo = GetShopItem(ShopType.Gacha, tableID);
		}
		return wrapShopItemInfo;
	}

	public void SetTabGroup(ShopType type)
	{
		List<string> list = new List<string>();
		List<WrapShopItemInfo> currentShopTypeList = GetCurrentShopTypeList(type);
		// Sorting by TabGroup lets the loop take the first name it meets for each group. With
		// groups 0, 0 and 1, the list gets two names.
		currentShopTypeList = currentShopTypeList.OrderBy((WrapShopItemInfo e) => e.Info.TabGroup).ToList();
		for (int i = 0; i < currentShopTypeList.Count; i++)
		{
			// A name is added only when the group index reaches the current count. With groups 0
			// and 2, the name of group 2 ends up at index 1.
			if (list.Count <= currentShopTypeList[i].Info.TabGroup)
			{
				list.Add(currentShopTypeList[i].Info.TabName);
			}
		}
		if (type == ShopType.BlackMarket)
		{
			m_blackMarketShopTabInfos = list.ToArray();
		}
		else if (type == ShopType.Guild)
		{
			m_guildShopTabInfos = list.ToArray();
		}
		else if (type == ShopType.Gacha)
		{
			m_gachaMarketShopTableInfos = list.ToArray();
		}
		else
		{
			m_shopTabInfos = list.ToArray();
		}
	}

	public string[] GetTabGroup(ShopType type)
	{
		switch (type)
		{
		case ShopType.Guild:
			return m_guildShopTabInfos;
		case ShopType.BlackMarket:
			return m_blackMarketShopTabInfos;
		case ShopType.Gacha:
			return m_gachaMarketShopTableInfos;
		default:
			return GetNormalTabGroup();
		}
	}

	/// <summary>
	/// On an iOS review server, returns a new array without the name at index 6. Later names move
	/// down by one, which matches the remapping in GetAvailableItemList.
	/// </summary>
	private string[] GetNormalTabGroup()
	{
		if (Engine.ServerType != LoginConfirmPacket.ServerTypeEnum.IosReview)
		{
			return m_shopTabInfos;
		}
		List<string> list = new List<string>();
		for (int i = 0; i < m_shopTabInfos.Length; i++)
		{
			if (i != 6)
			{
				list.Add(m_shopTabInfos[i]);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Items in tab 6 are filtered out only on an iOS review server and only when
	/// Config.IOSReviewSetting is off.
	/// </summary>
	private List<WrapShopItemInfo> GetNormalWrappedShopInfos()
	{
		if (Engine.ServerType != LoginConfirmPacket.ServerTypeEnum.IosReview || Config.IOSReviewSetting)
		{
			return m_shopItemInfos;
		}
		List<WrapShopItemInfo> list = new List<WrapShopItemInfo>();
		for (int i = 0; i < m_shopItemInfos.Count; i++)
		{
			if (m_shopItemInfos[i].Info.TabGroup != 6)
			{
				list.Add(m_shopItemInfos[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// The array is indexed by TabGroup, so every event item found must have a group below the tab
	/// count. Only tabs still set to None receive the Event mark.
	/// </summary>
	public IList<ShopTabbuttonRibbonType> GetTabGroupRibbons(ShopType shopType = ShopType.Normal)
	{
		string[] tabGroup = GetTabGroup(shopType);
		ShopTabbuttonRibbonType[] array = new ShopTabbuttonRibbonType[tabGroup.Length];
		List<int> allShopEventShopItemIds = Engine.Instance.EventInfoManager.GetAllShopEventShopItemIds();
		for (int i = 0; i < allShopEventShopItemIds.Count; i++)
		{
			WrapShopItemInfo shopItem = GetShopItem(shopType, allShopEventShopItemIds[i]);
			if (shopItem != null && array[shopItem.Info.TabGroup] == ShopTabbuttonRibbonType.None)
			{
				array[shopItem.Info.TabGroup] = ShopTabbuttonRibbonType.Event;
			}
		}
		// For the normal shop, the first tab is forced to Hot and the last to None, which
		// overrides any Event mark. This relies on there being at least one tab.
		if (shopType == ShopType.Normal)
		{
			array[0] = ShopTabbuttonRibbonType.Hot;
			array[array.Length - 1] = ShopTabbuttonRibbonType.None;
		}
		return array;
	}

	/// <summary>
	/// Any shop type other than Normal reads the gacha tab names. A tab is marked if any available
	/// item has a purchase limit other than -1, or if it can be bought for free.
	/// </summary>
	public IList<bool> GetFreeItemTabGroups(ShopType type = ShopType.Normal)
	{
		string[] array = ((type == ShopType.Normal) ? m_shopTabInfos : m_gachaMarketShopTableInfos);
		List<bool> list = new List<bool>(new bool[array.Length]);
		for (int i = 0; i < array.Length; i++)
		{
			WrapShopItemInfo[] availableItemList = GetAvailableItemList(type, i);
			if (availableItemList == null)
			{
				continue;
			}
			for (int j = 0; j < availableItemList.Length; j++)
			{
				ShopItemInfo availableShopItemInfo = availableItemList[j].Info.GetAvailableShopItemInfo();
				if (availableShopItemInfo.PurchaseLimit != -1)
				{
					if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
					{
						// On an iOS review server the mark goes to index i - 1, and tab 0 is never
						// marked.
						if (i > 0)
						{
							list[i - 1] = true;
						}
					}
					else
					{
						list[i] = true;
					}
				}
				// The item is free if its PurchaseType is Free, or if it is not a Cash item and
				// its price is 0. Anything else moves on to the next item.
				if (availableShopItemInfo.PurchaseType != PurchaseType.Free && (availableShopItemInfo.PurchaseType == PurchaseType.Cash || availableShopItemInfo.Price != 0))
				{
					continue;
				}
				ShopProductStateInfo info;
				if (availableShopItemInfo.GetShopProductStateInfo(out info) && !info.CanBuyProduct())
				{
					continue;
				}
				if (Engine.Instance.PlayerInfo.ClassID > 2 && availableShopItemInfo.DisplayOldClass)
				{
					continue;
				}
				if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
				{
					if (i > 0)
					{
						list[i - 1] = true;
					}
				}
				else
				{
					list[i] = true;
				}
				// A single free item is enough, so the rest of the tab is skipped.
				break;
			}
		}
		return list;
	}

	public void ProcessPacketShopProductStateInfos(ShopProductStateInfo[] infos)
	{
		// The incoming array is modified in place. A relative timer of 3600 received when the
		// clock reads 1000 is stored as 4600, while 0 stays 0 to mean no timer.
		int unixTimeNow = Util.GetUnixTimeNow();
		Util.DevLog("[ShopProductStateInfo] " + infos.Length);
		for (int i = 0; i < infos.Length; i++)
		{
			if (infos[i].OpenRemainSec != 0)
			{
				infos[i].OpenRemainSec += unixTimeNow;
			}
			if (infos[i].NextAvailableRemainSec != 0)
			{
				infos[i].NextAvailableRemainSec += unixTimeNow;
			}
			m_shopProductStateInfo[infos[i].ShopID] = infos[i];
		}
	}

	public void SetShopProductStateInfo(ShopProductStateInfo info)
	{
		m_shopProductStateInfo[info.ShopID] = info;
	}

	public bool GetShopProductStateInfo(int shopTableId, out ShopProductStateInfo info)
	{
		return m_shopProductStateInfo.TryGetValue(shopTableId, out info);
	}

	/// <summary>
	/// Waiting products whose next-available time has passed become available. Temporarily open
	/// products whose open time has passed become closed.
	/// </summary>
	public void UpdateAllShopProductStateInfos()
	{
		List<ShopProductStateInfo> list = new List<ShopProductStateInfo>();
		int unixTimeNow = Util.GetUnixTimeNow();
		foreach (KeyValuePair<int, ShopProductStateInfo> item in m_shopProductStateInfo)
		{
			ShopProductStateInfo value = item.Value;
			if ((value.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_COOL_TIME || value.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET) && value.NextAvailableRemainSec <= unixTimeNow)
			{
				value.PurchaseState = ShopProductPurchaseState.SHOP_PRODUCT_STATE_AVAILABLE;
				value.NextAvailableRemainSec = 0;
				list.Add(value);
			}
			if (value.OpenState == ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_OPEN_TEMPORARILY && value.OpenRemainSec <= unixTimeNow)
			{
				value.OpenState = ShopProductOpenState.SHOP_PRODUCT_OPEN_STATE_CLOSED;
				value.OpenRemainSec = 0;
				list.Add(value);
			}
		}
		// Changes are collected first and written back after the loop, rather than changing the
		// dictionary while it is being enumerated.
		for (int i = 0; i < list.Count; i++)
		{
			SetShopProductStateInfo(list[i]);
		}
	}

	/// <summary>
	/// For each type, looks up the main mission of the first growth package entry. Returns true as
	/// soon as that mission's status is REPEAT_COMPLETE.
	/// </summary>
	public bool HasGrowthPackageSomethingToReceive(params GrowthPackageType[] types)
	{
		for (int i = 0; i < types.Length; i++)
		{
			MissionGrowthPackageInfo[] missionGrowthPackage = MissionTable.GetMissionGrowthPackage(types[i]);
			if (missionGrowthPackage == null || missionGrowthPackage.Length <= 0 || missionGrowthPackage[0] == null)
			{
				continue;
			}
			MissionGrowthPackageInfo missionGrowthPackage2 = MissionTable.GetMissionGrowthPackage(missionGrowthPackage[0].MainMissionID);
			MissionSyncData syncData;
			if (missionGrowthPackage2.GetSyncData(out syncData) && syncData.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
			{
				return true;
			}
		}
		return false;
	}

	public void AddShownPopupStoreList(int shopItemId)
	{
		if (!shownPopupStoreItemIds.Contains(shopItemId))
		{
			shownPopupStoreItemIds.Add(shopItemId);
		}
	}

	public bool IsShownPopupStoreList(int shopItemId)
	{
		return shownPopupStoreItemIds.Contains(shopItemId);
	}

	public void AddShowMultipleCRMDialogList(int multipleShopIndex)
	{
		if (!shownMiltipleCRMStoreIds.Contains(multipleShopIndex))
		{
			shownMiltipleCRMStoreIds.Add(multipleShopIndex);
		}
	}

	public bool IsShownMultipleCRMDialogList(int multipleShopIndex)
	{
		return shownMiltipleCRMStoreIds.Contains(multipleShopIndex);
	}

	public void IsShowPopupStoreListRefresh()
	{
		shownPopupStoreItemIds.Clear();
	}

	public void IsShowMultiplePopupStoreListRefresh()
	{
		shownMiltipleCRMStoreIds.Clear();
	}

	/// <summary>
	/// Returns the first sequential product with a positive id that has not yet been shown, or -1
	/// if there is none. Once IsShowPopupStoreListRefresh clears the list, the products are offered
	/// again.
	/// </summary>
	public int GetNeedToOpenPopupStore()
	{
		for (int i = 0; i < _sequentialShopProducts.Count; i++)
		{
			if (0 < _sequentialShopProducts[i].ShopTableID && !IsShownPopupStoreList(_sequentialShopProducts[i].ShopTableID))
			{
				return _sequentialShopProducts[i].ShopTableID;
			}
		}
		return -1;
	}

	/// <summary>
	/// On the first call the old value equals the new one. For example, setting 50 and then 80
	/// gives old 50 and new 80 after both calls.
	/// </summary>
	public static void SetMileagePoint(int mileagePoint)
	{
		m_oldMileagePoint = ((m_mileagePoint == -1) ? mileagePoint : m_mileagePoint);
		m_mileagePoint = mileagePoint;
	}

	public static int GetMileagePoint()
	{
		return m_mileagePoint;
	}

	public static int GetOldMileagePoint()
	{
		return m_oldMileagePoint;
	}

	/// <summary>
	/// Follows the same rule as SetMileagePoint: a step of -1 means unset, and the first call seeds
	/// the old step with the new one.
	/// </summary>
	public static void SetMileageStep(int mileageRewardStep)
	{
		m_oldMileageRewardStep = ((m_mileageRewardStep == -1) ? mileageRewardStep : m_mileageRewardStep);
		m_mileageRewardStep = mileageRewardStep;
	}

	public static int GetMileageStep()
	{
		return m_mileageRewardStep;
	}

	public static int GetOldMileageStep()
	{
		return m_oldMileageRewardStep;
	}

	/// <summary>
	/// Sets the point and then the step, and each setter keeps the previous value as the old one.
	/// </summary>
	public static void SetMileageInfo(int mileagePoint, int mileageRewardStep)
	{
		SetMileagePoint(mileagePoint);
		SetMileageStep(mileageRewardStep);
		int value = FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value;
		int mileagePoint2 = MileageTable.Get(value).m_mileagePoint;
	}
}
