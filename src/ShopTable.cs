/*
 * Reads the shop CSV tables into ShopItemInfo objects and wraps each with its guide and question
 * button flags. Each wrapped item goes to the engine's ShopDataManager under a shop type chosen
 * from the row's ShopType column. All three loaders share MakeShopItemInfo, which also collects
 * Google and Apple market product IDs into static sets that the two getters expose. Each loader
 * ends by rebuilding tab groups for the shop types it touched, and only the main Load then
 * initializes the Purchaser. Static state builds up across loads until Clear.
 */
using System.Collections.Generic;
using System.IO;

public class ShopTable
{
    /// <summary>
    /// Builds a new array on each read, so changes a caller makes to it don't reach later callers.
    /// </summary>
    public static string[] ColumnNames
    {
        get
        {
            return new string[] { _ShopTableID, 
                                  _RequireMinLv, _RequireMaxLv, _GrowthPackageMissionID,
                                  _PurchaseCountResetType, _PurchaseCountResetValue_0, _PurchaseCountResetValue_1, _PurchaseCountResetValue_2,
                                  _MaxPurchaseCount, _PurchaseRestrictionType, _PurchaseLimit, _DisplayLevel, _Region_ID,
                                  _Purchase_Type, _Price, _Cash_Price,
                                  _Tab_Group, _Name_Txt, _Desc_Txt, _Recommand_Txt, _Icon_ID, _Class_ID,
                                  _Link_ShopTableID, _TabName, _ProductType, _ProductTypeValue, _IsUnLocked,
                                  _AOSMarketID, _IOSMarketID,
                                  _Display_Flag, _ProductCloseType, _ProductCloseValue, _FixedTermProductTableID,
                                  _Bonus_Text, _IsGooglePromoProduct, _IOS_Price_KRW, _GuideButton, _IsPet, _QuestionButton,
                                  _DisplayOldClass, _ShopType };
        }
    }

    /// <summary>
    /// Header strings as they appear in the CSV. Several differ from the field they fill: CashPrice
    /// comes from AOS_Price, PurchaseLimit from Purchasing_Limit_Value and PackageItemID from
    /// Value_0.
    /// </summary>
    private const string _ShopTableID = "ShopTableID";
    private const string _RequireMinLv = "Require_Min_Lv";
    private const string _RequireMaxLv = "Require_Max_Lv";
    private const string _GrowthPackageMissionID = "GrowthPackageMissionID";
    private const string _PurchaseCountResetType = "PurchaseCountResetType";
    private const string _PurchaseCountResetValue_0 = "PurchaseCountResetValue_0";
    private const string _PurchaseCountResetValue_1 = "PurchaseCountResetValue_1";
    private const string _PurchaseCountResetValue_2 = "PurchaseCountResetValue_2";
    private const string _MaxPurchaseCount = "MaxPurchaseCount";
    private const string _PurchaseRestrictionType = "PurchaseRestrictionType";
    private const string _PurchaseLimit = "Purchasing_Limit_Value";
    private const string _DisplayLevel = "Display_Level";
    private const string _Region_ID = "Region_ID";
    private const string _Purchase_Type = "Purchase_Type";
    private const string _Price = "Price";
    private const string _Cash_Price = "AOS_Price";
    private const string _IOS_Price_KRW = "IOS_Price_KRW";
    private const string _TW_Price = "TW_Price";
    private const string _Tab_Group = "Tab_Group";
    private const string _Name_Txt = "Name_Txt";
    private const string _Desc_Txt = "Desc_Txt";
    private const string _Recommand_Txt = "Recommand_Txt";
    private const string _Icon_ID = "Icon_ID";
    private const string _Class_ID = "Class_ID";
    private const string _Link_ShopTableID = "Link_ShopTableID";
    private const string _TabName = "Tab_Name";
    private const string _ProductType = "Product_Type_0";
    private const string _ProductTypeValue = "Value_0";
    private const string _IsUnLocked = "Lock";
    private const string _AOSMarketID = "AOS_MarketProductID";
    private const string _IOSMarketID = "IOS_MarketProductID";
    private const string _TWMarketID = "TW_MarketProductID";
    private const string _Display_Flag = "Display_Flag";
    private const string _ProductCloseType = "ProductCloseType";
    private const string _ProductCloseValue = "ProductCloseValue";
    private const string _FixedTermProductTableID = "FixedTermProductTableID";
    private const string _Bonus_Text = "Bonus_Text";
    private const string _IsGooglePromoProduct = "IsGooglePromoProduct";
    private const string _GuideButton = "GuideButton";
    private const string _IsPet = "isPet";
    private const string _QuestionButton = "QuestionButton";
    private const string _DisplayOldClass = "Display_OldClass";
    private const string _ShopType = "ShopType";

    /// <summary>
    /// Static, so the contents last for the process and across repeated loads until Clear. The
    /// guild and black market lists receive every row of their tables, gacha rows included.
    /// </summary>
    private static readonly List<WrapShopItemInfo> m_shopItemInfos = new List<WrapShopItemInfo>();
    private static readonly List<WrapShopItemInfo> m_guildShopItemInfos = new List<WrapShopItemInfo>();
    private static readonly List<WrapShopItemInfo> m_blackMarketShopItemInfos = new List<WrapShopItemInfo>();

    /// <summary>
    /// These are sets, so a market ID shared by several rows is stored once.
    /// </summary>
    private static readonly HashSet<string> m_googleProductIDs = new HashSet<string>();
    private static readonly HashSet<string> m_appleProductIDs = new HashSet<string>();

    /// <summary>
    /// Rows whose ShopType is 0 go to the Normal shop, and every other value goes to Gacha. Tab
    /// groups for both are rebuilt only after the last row is added. Purchaser.InitInstance runs
    /// last, when the product ID sets already hold this table's IDs.
    /// </summary>
    public static void Load(Stream stream)
    {
        ShopDataManager shopDataMgr = Assets.Script.Engine.Engine.Instance.ShopDataManager;

        CSVData data = CSVLoader.Load(stream, ',');
        for (int i = 0; i < data.RowCount; i ++)
        {
            CSVRow row = data.GetRow(i);

            ShopItemInfo shopItemInfo = MakeShopItemInfo(row);

            WrapShopItemInfo wrapInfo = new WrapShopItemInfo(shopItemInfo);
            // Each button flag is true only for "Y" in any case. A missing value defaults to "N",
            // and a value such as "YES" gives false.
            wrapInfo.SetGuideButtonState(row.SafeGetString(_GuideButton, "N").ToUpper().Equals("Y"));
            wrapInfo.SetQuestionButtonState(row.SafeGetString(_QuestionButton, "N").ToUpper().Equals("Y"));
            
            ShopType shopType = wrapInfo.Info.ShopType == 0 ? ShopType.Normal : ShopType.Gacha;
            shopDataMgr.AddShopItemInfos(shopType, wrapInfo);
        }

        shopDataMgr.SetTabGroup(ShopType.Normal);
        shopDataMgr.SetTabGroup(ShopType.Gacha);

        Assets.Script.Engine.Purchaser.InitInstance();
    }

    /// <summary>
    /// Handles rows as Load does, with three differences: ShopType 0 maps to Guild, each row is
    /// also kept in the guild list, and the Purchaser is not reinitialized. Gacha rows from this
    /// table join the same Gacha group as the main table's rows, so that group's tabs are rebuilt
    /// again here.
    /// </summary>
    public static void LoadGuildShop(Stream stream)
    {
        ShopDataManager shopDataMgr = Assets.Script.Engine.Engine.Instance.ShopDataManager;

        CSVData data = CSVLoader.Load(stream, ',');
        for (int i = 0; i < data.RowCount; i++)
        {
            CSVRow row = data.GetRow(i);

            ShopItemInfo shopItemInfo = MakeShopItemInfo(row);

            WrapShopItemInfo wrapInfo = new WrapShopItemInfo(shopItemInfo);
            wrapInfo.SetGuideButtonState(row.SafeGetString(_GuideButton, "N").ToUpper().Equals("Y"));
            wrapInfo.SetQuestionButtonState(row.SafeGetString(_QuestionButton, "N").ToUpper().Equals("Y"));
            m_guildShopItemInfos.Add(wrapInfo);
            ShopType shopType = wrapInfo.Info.ShopType == 0 ? ShopType.Guild : ShopType.Gacha;
            shopDataMgr.AddShopItemInfos(shopType, wrapInfo);
        }
        shopDataMgr.SetTabGroup(ShopType.Guild);
        shopDataMgr.SetTabGroup(ShopType.Gacha);
    }

    /// <summary>
    /// Black market counterpart of LoadGuildShop. ShopType 0 maps to BlackMarket and other values
    /// to Gacha, and each row is also kept in the black market list.
    /// </summary>
    public static void LoadBlackMarket(Stream stream)
    {
        ShopDataManager shopDataMgr = Assets.Script.Engine.Engine.Instance.ShopDataManager;

        CSVData data = CSVLoader.Load(stream, ',');
        for (int i = 0; i < data.RowCount; i++)
        {
            CSVRow row = data.GetRow(i);

            ShopItemInfo shopItemInfo = MakeShopItemInfo(row);

            WrapShopItemInfo wrapInfo = new WrapShopItemInfo(shopItemInfo);
            wrapInfo.SetGuideButtonState(row.SafeGetString(_GuideButton, "N").ToUpper().Equals("Y"));
            wrapInfo.SetQuestionButtonState(row.SafeGetString(_QuestionButton, "N").ToUpper().Equals("Y"));
            m_blackMarketShopItemInfos.Add(wrapInfo);
            ShopType shopType = wrapInfo.Info.ShopType == 0 ? ShopType.BlackMarket : ShopType.Gacha;
            shopDataMgr.AddShopItemInfos(shopType, wrapInfo);
        }
        shopDataMgr.SetTabGroup(ShopType.BlackMarket);
        shopDataMgr.SetTabGroup(ShopType.Gacha);
    }

    /// <summary>
    /// Columns read through SafeGet pass a fallback. A missing PurchaseCountResetType becomes None,
    /// AOS_Price, IOS_Price_KRW and TW_Price become "0", and the TW market ID becomes empty. Yes/no
    /// columns turn true only for "Y" in any case.
    /// </summary>
    private static ShopItemInfo MakeShopItemInfo(CSVRow row)
    {
        PurchaseType purchaseType = row.GetEnum<PurchaseType>(_Purchase_Type);
        // Holds the Tab_Group value and is passed as the constructor's tabGroup argument.
        int tableID = row.GetInt(_Tab_Group);

        string googleMarketID = row.GetString(_AOSMarketID);
        string appleMarketID = row.GetString(_IOSMarketID);
        string twMarketID = row.SafeGetString(_TWMarketID, string.Empty);

        int linkTableID = row.GetInt(_Link_ShopTableID);

        ShopItemInfo info = new ShopItemInfo(row.GetInt(_ShopTableID),
            row.GetInt(_RequireMinLv), row.GetInt(_RequireMaxLv), row.GetInt(_GrowthPackageMissionID),
            row.SafeGetEnum<PurchaseCountResetType>(_PurchaseCountResetType, PurchaseCountResetType.None),
            row.GetInt(_PurchaseCountResetValue_0), row.GetInt(_PurchaseCountResetValue_1), row.GetInt(_PurchaseCountResetValue_2),
            row.GetInt(_MaxPurchaseCount), row.SafeGetEnum<PurchaseRestrictionType>(_PurchaseRestrictionType, PurchaseRestrictionType.None),
            row.GetInt(_PurchaseLimit), row.GetString(_DisplayLevel), row.GetInt(_Region_ID),
            purchaseType, row.GetInt(_Price),
            row.SafeGetString(_Cash_Price, "0"), tableID,
            row.GetString(_Name_Txt),
            row.GetString(_Desc_Txt), row.SafeGetString(_Recommand_Txt, string.Empty), row.GetString(_Icon_ID), row.GetInt(_Class_ID), linkTableID, row.GetString(_TabName),
            row.GetEnum<ProductType>(_ProductType), row.GetInt(_ProductTypeValue), row.GetInt(_IsUnLocked),
            googleMarketID, appleMarketID, twMarketID,
            row.SafeGetString(_Display_Flag, "N").ToUpper().Equals("Y"),
            row.SafeGetEnum<ProductCloseType>(_ProductCloseType, ProductCloseType.None), row.GetInt(_ProductCloseValue),
            row.GetInt(_FixedTermProductTableID), row.SafeGetString(_Bonus_Text),
            row.SafeGetString(_IsGooglePromoProduct, "N").ToUpper().Equals("Y"), row.SafeGetString(_IOS_Price_KRW, "0"),
            row.SafeGetString(_TW_Price, "0"),
            row.SafeGetString(_IsPet, "N").ToUpper().Equals("Y"), row.SafeGetString(_DisplayOldClass, "N").ToUpper().Equals("Y"),
            row.GetInt(_ShopType)
            );

        // Every row with a non-empty Google market ID adds it, whichever loader made the call.
        if (string.IsNullOrEmpty(googleMarketID) == false)
        {
            m_googleProductIDs.Add(googleMarketID);
        }

        // Apple IDs are collected only from rows not marked as Google promo products. A row with
        // both IDs and IsGooglePromoProduct set to Y contributes its Google ID but not its Apple
        // ID.
        if (string.IsNullOrEmpty(appleMarketID) == false &&
            info.IsGooglePromoProduct == false)
        {
            m_appleProductIDs.Add(appleMarketID);
        }

        return info;
    }

    /// <summary>
    /// Returns the live set rather than a copy, so later loads or Clear change what an earlier
    /// caller enumerates.
    /// </summary>
    public static IEnumerable<string> GetGoogleProductIDs()
    {
        return m_googleProductIDs;
    }

    /// <summary>
    /// Behaves like GetGoogleProductIDs, and the set holds only Apple IDs from non-promo rows.
    /// </summary>
    public static IEnumerable<string> GetAppleProductIDs()
    {
        return m_appleProductIDs;
    }

    /// <summary>
    /// Linear scan that returns the first entry in the main list with the given purchase type. It
    /// returns null when nothing matches or the list is empty.
    /// </summary>
    private static WrapShopItemInfo FreeShopItemInfo(PurchaseType type)
    {
        for (int i = 0; i < m_shopItemInfos.Count; ++i)
        {
            if (m_shopItemInfos[i].Info.PurchaseType == type)
            {
                return m_shopItemInfos[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Empties only this class's static lists and ID sets. Entries already handed to
    /// ShopDataManager stay where they are.
    /// </summary>
    public static void Clear()
    {
        m_blackMarketShopItemInfos.Clear();
        m_guildShopItemInfos.Clear();
        m_shopItemInfos.Clear();
        m_googleProductIDs.Clear();
        m_appleProductIDs.Clear();
    }
}
