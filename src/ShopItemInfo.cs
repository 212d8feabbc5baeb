/*
 * Holds one shop table row as read-only data and answers price, stock and availability questions
 * about it at runtime. Live state is not stored here. Each call fetches it by ShopTableID from the
 * engine's ShopDataManager for purchase state and from EventInfoManager for shop events.
 * MaxPurchaseCount combines the stored limit with an iOS review cap and any free-count event, and
 * IsSoldOut and GetBuyCountLimitInfoTxt read that property rather than the stored field.
 * GetAvailableShopItemInfo follows LinkTableID to another item when this one can't be bought or
 * displayed.
 */
using ServerLibrary.Packets;

public class ShopItemInfo
{
    public readonly int ShopTableID;
    public readonly int RequireMinLevel;
    public readonly int RequireMaxLevel;
    
    public readonly int GrowthPackageMissionID;

    public readonly PurchaseCountResetType PurchaseCountResetType;
    public readonly int PurchaseCountResetValue_0;
    public readonly int PurchaseCountResetValue_1;
    public readonly int PurchaseCountResetValue_2;

    /// <summary>
    /// Stored table limit. Reads outside the constructor go through MaxPurchaseCount, so the review
    /// cap and the event bonus apply.
    /// </summary>
    private readonly int _MaxPurchaseCount;
    public int MaxPurchaseCount
    {
        get
        {
            // On the iOS review server, a cash item with any purchase restriction and a stored
            // limit above 1 reports 1. The early return also skips the event bonus below, so a
            // stored 3 reports 1 even during a free-count event. A stored 0 or 1 is not capped and
            // continues.
            if (Assets.Script.Engine.Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
            {
                if (PurchaseRestrictionType != PurchaseRestrictionType.None)
                {
                    if (PurchaseType == PurchaseType.Cash)
                    {
                        if (1 < _MaxPurchaseCount)
                        {
                            return 1;
                        }
                    }
                }
            }

            // A Shop_Free_Count event for this ShopTableID raises the limit by its Value: a stored
            // 3 plus a value of 2 gives 5. Any other event type, or no event, leaves the stored
            // limit.
            EventInfoManager.Element info;
            if (true == GetEventElementInfo(out info))
            {
                if (info.m_eventInfo.ServerEventType == ServerEventType.Shop_Free_Count)
                {
                    return _MaxPurchaseCount + info.m_eventInfo.Value;
                }
            }

            return _MaxPurchaseCount;
        }
    }
    
    public readonly PurchaseRestrictionType PurchaseRestrictionType;
    public readonly int PurchaseLimit;

    public readonly string DisplayLevel;

    public readonly int RegionID;
    
    public readonly PurchaseType PurchaseType; 
    public readonly int Price;                 
    public readonly string IosPriceKRW;
    public readonly string TWPrice;
    public readonly string TWMarketProductID;
    public readonly string CashPrice;
    
    public readonly int TabGroup;

    public readonly string NameText;
    public readonly string Desc;
    public readonly string Recommand;
    public readonly string IconURL;
    
    public readonly int ClassID;

    public readonly int LinkTableID;
    public readonly string TabName;
    public readonly ProductType ProductType;
    public readonly int PackageItemID;
    public readonly int IsUnLocked;

    public readonly string AOSMarketProductID;
    public readonly string IOSMarketProductID;
    public readonly bool IsGooglePromoProduct;
    public readonly bool IsPet;
    public readonly bool DisplayOldClass;

    public readonly int ShopType; //if 0: normal, if 1: gacha

    public readonly bool Display_Flag;

    public readonly ProductCloseType ProductCloseType;
    public readonly int ProductCloseValue;
    public readonly int FixedTermProductTableID;

    public readonly string Bonus_Text;
    
    public ShopItemInfo( int tableID, int requireMinLevel, int requireMaxLevel, int growthPackageMissionID,
                         PurchaseCountResetType purchaseCountResetType,
                         int purchaseCountResetValue_0, int purchaseCountResetValue_1, int purchaseCountResetValue_2, 
                         int maxPurchaseCount, PurchaseRestrictionType purchaseRestrictionType, int purchaseLimit,
                         string displayLevel, int regionID, PurchaseType purchaseType, int price, string cash_price, int tabGroup,
                         string nameText, string desc, string recommand, string iconURL, int classID, int linkTableID, string tabName,
                         ProductType productType, int packageItemID, int isUnLocked, 
                         string aosMarketID, string iosMarketID, string twMarketID, bool display_Flag,
                         ProductCloseType productCloseType, int productCloseValue,
                         int fixedTermProductTableID, string bonus_txt,
                         bool isGooglePromoProduct, string iosPriceKRW, string twPrice,
                         bool isPet, bool displayOldClass,
                         int shopType
                        )
    {
        // Assigns every argument as given, with no range or null checks. The limit goes to the
        // private field so the property can adjust it on each read.
        ShopTableID = tableID;
        RequireMinLevel = requireMinLevel;
        RequireMaxLevel = requireMaxLevel;
        
        GrowthPackageMissionID = growthPackageMissionID;

        this.PurchaseCountResetType = purchaseCountResetType;
        this.PurchaseCountResetValue_0 = purchaseCountResetValue_0;
        this.PurchaseCountResetValue_1 = purchaseCountResetValue_1;
        this.PurchaseCountResetValue_2 = purchaseCountResetValue_2;
        
        _MaxPurchaseCount = maxPurchaseCount;
        PurchaseRestrictionType = purchaseRestrictionType;
        this.PurchaseLimit = purchaseLimit;
        this.RegionID = regionID;
        
        this.PurchaseType = purchaseType;
        this.Price = price;
        this.CashPrice = cash_price;
        this.TabGroup = tabGroup;
        this.NameText = nameText;
        this.Desc = desc;
        this.Recommand = recommand;
        this.IconURL = iconURL;
        this.ClassID = classID;
        
        LinkTableID = linkTableID;
        TabName = tabName;
        
        ProductType = productType;
        PackageItemID = packageItemID;
        IsUnLocked = isUnLocked;
        DisplayLevel = displayLevel;

        AOSMarketProductID = aosMarketID;
        IOSMarketProductID = iosMarketID;
        TWMarketProductID = twMarketID;
        Display_Flag = display_Flag;

        ProductCloseType = productCloseType;
        ProductCloseValue = productCloseValue;
        FixedTermProductTableID = fixedTermProductTableID;

        Bonus_Text = bonus_txt;

        IsGooglePromoProduct = isGooglePromoProduct;
        IosPriceKRW = iosPriceKRW;
        TWPrice = twPrice;
        IsPet = isPet;
        DisplayOldClass = displayOldClass;
        ShopType = shopType;
    }

    /// <summary>
    /// A LinkTableID of 0 or more names a linked item, and a negative value such as -1 means none.
    /// </summary>
    public bool HasLinkShopItem()
    {
        return 0 <= LinkTableID;
    }
    /// <summary>
    /// Recursive walk along the link chain. When this item has a link and state info, and its
    /// product can't be bought or can't be displayed, the linked item fetched from ShopDataManager
    /// is asked the same question. The result is the first item along the chain that is buyable and
    /// displayable, has no link, or has no state info. With no link or no state for this item, it
    /// returns itself.
    /// </summary>
    public ShopItemInfo GetAvailableShopItemInfo()
    {
        ShopProductStateInfo shopProductStateInfo;
        if (true == HasLinkShopItem() && true == GetShopProductStateInfo(out shopProductStateInfo))
        {
            if ( false == shopProductStateInfo.CanBuyProduct() ||
                 false == shopProductStateInfo.CanDisplayProduct()
               )
            {
                WrapShopItemInfo linkShopInfo = Assets.Script.Engine.Engine.Instance.ShopDataManager.GetShopItem(LinkTableID);

                ShopItemInfo availableShopInfo = linkShopInfo.Info.GetAvailableShopItemInfo();
                if (null != availableShopInfo)
                {
                    return availableShopInfo;
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Only items with a positive MaxPurchaseCount, event bonus included, can be sold out, so a
    /// limit of 0 gives false. With a limit, the item is sold out while its state is out of stock
    /// or waiting for the purchase count reset. No state info gives false.
    /// </summary>
    public bool IsSoldOut()
    {
        ShopProductStateInfo shopProductStateInfo;

        if ( (0 < MaxPurchaseCount) &&
             (true == GetShopProductStateInfo(out shopProductStateInfo))
           )
        {
            if ( (shopProductStateInfo.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_OUT_OF_STOCK) ||
                (shopProductStateInfo.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET)
               )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The Free type, or a non-cash type with a Price of 0 or less, shows the free-of-charge
    /// string. Cash items show the yen sign before CashPrice whatever Price holds, so "4.99"
    /// becomes "¥4.99". Other types format Price through Util.GetCurrencyFormat.
    /// </summary>
    public string GetPriceString()
    {
        if (PurchaseType == PurchaseType.Free || (PurchaseType != PurchaseType.Cash && Price <= 0))
        {
            return UIStringDatas.GetStringData(UIStringDatas.StringData.FreeOfCharge);
        }
        return PurchaseType == PurchaseType.Cash ? "¥" + CashPrice : Util.GetCurrencyFormat(Price);
    }

    /// <summary>
    /// Remaining count over the limit. For example, a limit of 5 with 2 bought gives " 3/5 ". With
    /// no state info the count is taken as 0, which gives " 5/5 ". The spaces pad the numbers
    /// inside the ShopOkBuyCount string.
    /// </summary>
    public string GetBuyCountLimitInfoTxt()
    {
        int purchaseCount = 0;

        ShopProductStateInfo shopProductStateInfo;
        if ( true == GetShopProductStateInfo(out shopProductStateInfo) )
        {
            purchaseCount = shopProductStateInfo.PurchaseCount;
        }

        string remainCountTxt = string.Format( " {0}/{1} ", MaxPurchaseCount - purchaseCount, MaxPurchaseCount);
        return UIStringDatas.GetStringData(UIStringDatas.StringData.ShopOkBuyCount, remainCountTxt );
    }

    /// <summary>
    /// Shop event lookup by ShopTableID, which MaxPurchaseCount relies on.
    /// </summary>
    public bool GetEventElementInfo( out EventInfoManager.Element element )
    {
        return Assets.Script.Engine.Engine.Instance.EventInfoManager.FindShopEventInfo(ShopTableID, out element);
    }

    /// <summary>
    /// Returns false when ShopDataManager has no state for this ShopTableID. The methods above then
    /// treat the item as having no purchases and no state-based limits.
    /// </summary>
    public bool GetShopProductStateInfo( out ShopProductStateInfo info )
    {
        return Assets.Script.Engine.Engine.Instance.ShopDataManager.GetShopProductStateInfo(ShopTableID, out info);
    }

    /// <summary>
    /// Returns the Android market ID only; there is no platform check here.
    /// </summary>
    public string GetProductID()
    {
        return AOSMarketProductID;
    }
}
