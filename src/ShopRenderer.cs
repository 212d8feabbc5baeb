/*
 * Draws one shop item card. SetData stores the item, the callbacks and which info dialog to use,
 * then Invalidate fills every widget once. Update calls UpdateRenderer every frame to refresh the
 * reset-time text, event badge, buy-limit text and buy button from the item's current state. When
 * the item cannot be bought and has a linked item, the button and the click callback use the
 * linked item instead. OnClickInfo opens one of several info dialogs depending on the product and
 * info type.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using UnityEngine;

public class ShopRenderer : MonoBehaviour
{
    /// <summary>
    /// Applied to the level display whenever the item has a non-empty DisplayLevel.
    /// </summary>
    private const string SHOP_BEST_LEVEL_BACKGROUND = "ShopLevelFrame";
    private const string SHOP_LEVEL_BACKGROUND = "ShopLevelFrame_silver";

    /// <summary>
    /// Chooses which dialog OnClickInfo opens for non-attendance items.
    /// </summary>
    private enum EInfoType
    {
        None = 0,
        CostumePreview,
        ItemList,
    }

    #region property

    /// <summary>
    /// Its active state is also read by InvalidateButton as the level gate, so it must be set
    /// before the button is refreshed.
    /// </summary>
    public UIContainerProxy m_lockObject;
    /// <summary>
    /// Shown or hidden by InvalidateButton, based on the own item or the linked item.
    /// </summary>
    public GameObject soldoutObject;
    public UITextureLoaderFromAssetBundle m_iconSprite;
    public UILabel m_itemNameLabel;
    public UILabel m_descLabel;
    public UIContainerProxy levelDisplay;
    public UILabel itemCountInfoLabel;          // 충전 갯수 정보
    public UILabel currentItemCountLabel;       // 구매 제한 정보

    public UIContainerProxy eventBadge;      // 이벤트 뱃지
    public UIContainerProxy eventRibbon;     // 이벤트 라벨

    public CommonBuyButton buyButton;

    public UIButtonIdentifier m_identifier;

    public ShopType CurrentShopType
    {
        get;
        set;
    }

    [SerializeField]
    private UIButton m_infoButton = null;

    /// <summary>
    /// 아이템 정보
    /// </summary>
    private ShopItemInfo m_shopItemInfo;

    /// <summary>
    /// 최고 레벨인가?
    /// </summary>
    private bool m_isBestLevelItem = false;

    /// <summary>
    ///  해당 상품이 품절되었는가?
    /// </summary>
    private bool m_itemIsSoldOut = false;

    private EInfoType m_infoType = EInfoType.None;

    /// <summary>
    /// 상품 클릭 시 이벤트입니다.
    /// </summary>
    private Action<int> onClickEvent;

    /// <summary>
    /// 코스튬 미리보기 이벤트입니다.
    /// </summary>
    private Action<CostumeRewardInfo> onCostumePreviewEvent;


    #endregion

    #region Monobehaviour

    /// <summary>
    /// 업데이트 함수
    /// </summary>
    void Update()
    {
        // Refreshes state every frame, so time counters and buy state follow changes without
        // another SetData call.
        UpdateRenderer();
    }
    #endregion

    #region public

    /// <summary>
    /// 아이템 정보 셋팅
    /// </summary>
    /// <param name="info">Shop Item info</param>
    public void SetData(
        WrapShopItemInfo info,
        bool isBestLevelItem,
        Action<int> clickEvent = null,
        Action soldOutEvent = null,
        Action<CostumeRewardInfo> costumePrevEvent = null )
    {
        m_shopItemInfo = info.Info;
        m_isBestLevelItem = isBestLevelItem;
        m_itemIsSoldOut = info.Info.IsSoldOut();
        onClickEvent = clickEvent;
        onCostumePreviewEvent = costumePrevEvent;

        // If both flags are set, the guide button wins and the costume preview is used.
        if(info.ShowGuideButton)
        {
            m_infoType = EInfoType.CostumePreview;
        }
        else if(info.ShowQuestionButton)
        {
            m_infoType = EInfoType.ItemList;
        }
        else
        {
            m_infoType = EInfoType.None;
        }

        // Runs after all fields are stored because every Invalidate step reads them.
        Invalidate();
    }
    #endregion

    #region private

    /// <summary>
    /// 내용 표시
    /// </summary>
    private void Invalidate()
    {
        // 구매 제한에 의해 물건을 살 수 없으면
        if (0 <= m_shopItemInfo.IsUnLocked)
        {
            // An IsUnLocked of 0 or more is treated as a required level and shows the lock with
            // that level; a negative value hides the lock.
            m_lockObject.gameObject.SetActive(true);
            m_lockObject.SetText(UIStringDatas.GetStringData(UIStringDatas.StringData.LimitLevel) 
                                 + " " 
                                 + Util.MakeReadableLevel(m_shopItemInfo.IsUnLocked));
        }
        else
        {
            m_lockObject.gameObject.SetActive(false);
        }

        m_itemNameLabel.text = m_shopItemInfo.NameText;
        

        // Icon, description and badge come first; the lock state above must already be set before
        // InvalidateButton runs below.
        InvalidateIcon();
        InvalidateDesc();
        InvalidateEventInfo();

        if (string.IsNullOrEmpty(m_shopItemInfo.DisplayLevel) == false)
        {
            levelDisplay.SetSpriteName(SHOP_BEST_LEVEL_BACKGROUND);
            // Shows the display level with a "↑" appended.
            levelDisplay.SetText(m_shopItemInfo.DisplayLevel + "↑");
            levelDisplay.gameObject.SetActive(true);
        }
        else
        {
            levelDisplay.gameObject.SetActive(false);
        }

        InvalidateBuyLimitTxt();
        InvalidateButton();

        // The info button is visible only when SetData chose a preview or item-list type.
        m_infoButton.gameObject.SetActive(m_infoType != EInfoType.None);
    }

    /// <summary>
    /// 아이콘을 갱신합니다.
    /// </summary>
    private void InvalidateIcon()
    {
        if (m_shopItemInfo.ProductType == ProductType.PackageCommon)
        {
            // Common packages take their icon from PackageCommonTable, keyed by PackageItemID,
            // instead of from the shop row.
            PackageCommonInfo info = PackageCommonTable.GetInfo(m_shopItemInfo.PackageItemID);
            m_iconSprite.SetTextureName(info.IconURL);
        }
        else
        {
            m_iconSprite.SetTextureName(m_shopItemInfo.IconURL);
        }
    }

    /// <summary>
    /// 텍스트의 디스크립션을 갱신합니다.
    /// </summary>
    private void InvalidateDesc()
    {
        if (m_shopItemInfo.ProductType == ProductType.Gold)
        {
            // For gold products, PackageItemID holds the amount; with an event value of 200, 1000
            // becomes 1200 before formatting.
            int gold = m_shopItemInfo.PackageItemID;
            EventInfoManager.Element eventInfo;

            // 게임 머니 이벤트가 존재하는 경우 더해준다.
            if (m_shopItemInfo.GetEventElementInfo(out eventInfo))
            {
                gold += eventInfo.m_eventInfo.Value;
            }

            // The NGUI color tag colors the text, and "[-]" ends the color.
            m_descLabel.text = "[C1A48AFF]" + UIStringDatas.GetStringData(UIStringDatas.StringData.TotalValueGold,
                                                                          Util.GetCurrencyFormat(gold, false)) + "[-]";
        }
        else if (m_shopItemInfo.ProductType == ProductType.Gem)
        {
            // Gem products work the same way as gold, using the gem string.
            int gem = m_shopItemInfo.PackageItemID;
            EventInfoManager.Element eventInfo;

            // 게임 머니 이벤트가 존재하는 경우 더해준다.
            if (m_shopItemInfo.GetEventElementInfo(out eventInfo))
            {
                gem += eventInfo.m_eventInfo.Value;
            }

            m_descLabel.text = "[C1A48AFF]" + UIStringDatas.GetStringData(UIStringDatas.StringData.TotalValueGem,
                                                                          Util.GetCurrencyFormat(gem, false)) + "[-]";
        }
        else
        {
            m_descLabel.text = m_shopItemInfo.Desc;
        }
    }

    /// <summary>
    /// UI의 이벤트 강조 정보를 갱신합니다.
    /// </summary>
    private void InvalidateEventInfo()
    {
        EventInfoManager.Element info;
        if (m_shopItemInfo.GetEventElementInfo(out info))
        {
            string label;

            if (info.m_eventInfo.ServerEventType == ServerEventType.Shop_Free_Count)
            {
                // A free-count event shows a purchase-count notice; any other event shows the
                // value with a plus sign, so 500 shows as "+500" in currency format.
                label = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopBuyCountNotice, info.m_eventInfo.Value);
            }
            else
            {
                label = "+" + Util.GetCurrencyFormat(info.m_eventInfo.Value, false);
            }

            eventBadge.SetText(label);
            eventBadge.gameObject.SetActive(true);
        }
        else
        {
            // With no active event, the badge is hidden.
            eventBadge.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 구매제한 텍스트를 갱신합니다.
    /// </summary>
    private void InvalidateBuyLimitTxt()
    {
        ShopProductStateInfo stateInfo;
        // Limit text appears only when state info exists and a purchase cap is set; otherwise
        // Bonus_Text is used if it is present.
        if (m_shopItemInfo.GetShopProductStateInfo(out stateInfo) && m_shopItemInfo.MaxPurchaseCount > 0)
        {
            bool cannotBuyTime = stateInfo.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET || stateInfo.PurchaseState == ShopProductPurchaseState.SHOP_PRODUCT_STATE_WAITING_COOL_TIME;
            // A free item that is waiting for a count reset or a cool time hides the count label
            // instead of showing its limit.
            if (cannotBuyTime && m_shopItemInfo.PurchaseType == PurchaseType.Free)
            {
                itemCountInfoLabel.gameObject.SetActive(false);
            }
            else
            {
                itemCountInfoLabel.text = m_shopItemInfo.GetBuyCountLimitInfoTxt();
                itemCountInfoLabel.gameObject.SetActive(true);
            }
        }
        else if (string.IsNullOrEmpty(m_shopItemInfo.Bonus_Text) == false)
        {
            itemCountInfoLabel.text = m_shopItemInfo.Bonus_Text;
            itemCountInfoLabel.gameObject.SetActive(true);
        }
        else
        {
            itemCountInfoLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 버튼 상태를 갱신합니다.
    /// </summary>
    private void InvalidateButton()
    {
        // True while the lock overlay is hidden; this value ends up as the button's enabled state.
        var bLimitLevel = false == m_lockObject.gameObject.activeSelf;

        bool bSoldOut = false;

        ShopProductStateInfo stateInfo;
        if (m_shopItemInfo.GetShopProductStateInfo(out stateInfo))
        {
            // 판매 불가. 또는 무료 상품 홍보 불가인 상태이면서 묶음 판매가 있는가?
            if ((false == stateInfo.CanBuyProduct() 
                || false == stateInfo.CanDisplayProduct())
                && m_shopItemInfo.HasLinkShopItem())
            {
                // If this item cannot be bought or displayed and it has a linked item, the button,
                // sold-out mark and buyability come from the linked item.
                var bundleItem = Engine.Instance.ShopDataManager.GetShopItem(m_shopItemInfo.LinkTableID);

                buyButton.SetButton(bundleItem.Info);

                bSoldOut = bundleItem.Info.IsSoldOut();

                // 묶음 판매 상태가 가능하다면
                ShopProductStateInfo bundleStateInfo;
                if (bundleItem.Info.GetShopProductStateInfo(out bundleStateInfo))
                {
                    // If the linked item has no state info, only the lock overlay decides.
                    bLimitLevel = bLimitLevel && bundleStateInfo.CanBuyProduct();
                }
            }
            else
            {
                buyButton.SetButton(m_shopItemInfo);

                bSoldOut = m_shopItemInfo.IsSoldOut();
                // The button is enabled only if the lock is hidden and the state allows buying.
                bLimitLevel = bLimitLevel && stateInfo.CanBuyProduct();
            }
        }
        else
        {
            // With no state info, bSoldOut stays false and only the lock overlay decides the
            // button.
            buyButton.SetButton(m_shopItemInfo);
        }

        buyButton.button.isEnabled = bLimitLevel;

        soldoutObject.SetActive(bSoldOut);
    }
    /// <summary>
    /// 렌더러를 갱신합니다.
    /// </summary>
    public void UpdateRenderer()
    {
        ShopProductStateInfo stateInfo;
        // The null check covers Update frames that run before SetData has been called.
        if (m_shopItemInfo != null
            && m_shopItemInfo.PurchaseCountResetType != PurchaseCountResetType.None
            && m_shopItemInfo.GetShopProductStateInfo(out stateInfo))
        {
            string resetTimeTxt = string.Empty;

            // While the target time is still ahead, a countdown text from the state info is shown.
            if (DateTime.Now < Util.ConvertUnix2DateTime(stateInfo.GetTargetTime()))
            {
                resetTimeTxt = "[4AB0FFFF]" + stateInfo.GetTargetTimeTxt(m_shopItemInfo.PurchaseType) + "[-]";
            }
            else if (m_shopItemInfo.PurchaseCountResetType == PurchaseCountResetType.SpecificDayOfMonth)
            {
                // Non-zero values are joined, so values 1, 15 and 0 give "1日15日".
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (m_shopItemInfo.PurchaseCountResetValue_0 > 0)
                {
                    builder.AppendFormat("{0}日", m_shopItemInfo.PurchaseCountResetValue_0);
                }

                if (m_shopItemInfo.PurchaseCountResetValue_1 > 0)
                {
                    builder.AppendFormat("{0}日", m_shopItemInfo.PurchaseCountResetValue_1);
                }

                if (m_shopItemInfo.PurchaseCountResetValue_2 > 0)
                {
                    builder.AppendFormat("{0}日", m_shopItemInfo.PurchaseCountResetValue_2);
                }

                // When all three values are zero, the text stays empty, but the label is still
                // shown below.
                if (builder.ToString() != string.Empty)
                {
                    resetTimeTxt = "[FFE556FF]" + UIStringDatas.GetStringData(UIStringDatas.StringData.ShopItemResetEveryDayOfMonthFormat, builder.ToString()) + "[-]";
                }
            }
            else if (m_shopItemInfo.PurchaseCountResetType == PurchaseCountResetType.AfterSomeDays)
            {
                // Each non-zero value overwrites the text, so days 2 and hours 3 end up showing
                // only the hour string; the smallest non-zero unit wins.
                if (m_shopItemInfo.PurchaseCountResetValue_0 > 0)
                {
                    resetTimeTxt = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopResetDay, m_shopItemInfo.PurchaseCountResetValue_0);
                }

                if (m_shopItemInfo.PurchaseCountResetValue_1 > 0)
                {
                    resetTimeTxt = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopResetHour, m_shopItemInfo.PurchaseCountResetValue_1);
                }

                if (m_shopItemInfo.PurchaseCountResetValue_2 > 0)
                {
                    resetTimeTxt = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopResetMinute, m_shopItemInfo.PurchaseCountResetValue_2);
                }
            }

            currentItemCountLabel.text = resetTimeTxt;
            currentItemCountLabel.gameObject.SetActive(true);
        }
        else
        {
            currentItemCountLabel.gameObject.SetActive(false);
        }

        // Run every frame so the badge, limit text and button follow state changes.
        InvalidateEventInfo();
        InvalidateBuyLimitTxt();
        InvalidateButton();
    }

    /// <summary>
    /// ShopRenderer 눌림에 대한 이벤트 처리를 합니다.
    /// </summary>
    public void OnClickEvent()
    {
        ShopItemInfo clickItemInfo = GetRealShopItemInfo();

        if (onClickEvent != null)
        {
            // The ShopMiniDialog handler receives the linked item's ID when this item cannot be
            // bought.
            onClickEvent(clickItemInfo.ShopTableID);
        }
    }

    public void OnClickInfo()
    {
        // 일일 출석 항목이라면
        if (m_shopItemInfo.ProductType == ProductType.EventRewardID)
        {
            // Attendance-reward products are checked before the info type and open the attendance
            // dialog, with PackageItemID as the reward table ID and an attend count of 0.
            var infoParam = new AuthorizeConfirmPacket.AttendInfo();
            infoParam.EventType = AuthorizeConfirmPacket.EventType.EventReward;
            infoParam.AttendCount = 0;
            infoParam.EventRewardTableID = m_shopItemInfo.PackageItemID;
            // 일일 출석의 "보상" 정보를 출력.
            Engine.Instance.UIContainer.CreateAttendPurchaseDialog(infoParam, true);
        }
        else if (m_infoType == EInfoType.CostumePreview)
        {
            // The costume preview needs a callback; ShopMiniDialog's SetData call passes none, so
            // nothing opens there.
            if(onCostumePreviewEvent != null)
            {

                int ShopTableID = GetRealShopItemInfo().ShopTableID;
                onCostumePreviewEvent(ShopInformationTable.Get(ShopTableID));
            }
        }
        else if (m_infoType == EInfoType.ItemList)
        {
            // 공용 패키지 상품이라면
            if (m_shopItemInfo.ProductType == ProductType.PackageCommon )
            {
                // Common packages show a plain confirm dialog with name, Recommand and Desc, and
                // return before any table lookup.
                string title = m_shopItemInfo.NameText;
                string confirm = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
                string sub = m_shopItemInfo.Recommand;
                string desc = m_shopItemInfo.Desc;

                Engine.Instance.UIContainer.CreateNormalConfirmDialog(title, confirm, sub, desc);
                return;
            }

            int ShopTableID = GetRealShopItemInfo().ShopTableID;
            CostumeRewardInfo costumeInfo = ShopInformationTable.Get(ShopTableID);
            // More than 4 entries open the vertical list: 5 goes vertical and 4 uses the normal
            // list.
            if (costumeInfo.GetMaxPackageCount() > 4)
            {
                Engine.Instance.UIContainer.CreateItemListVerticalDialog(costumeInfo);
            }
            else
            {
                Engine.Instance.UIContainer.CreateItemListDialog(costumeInfo);
            }
        }
        
    }

    /// <summary>
    /// 구매 불가 시 연결된 묶음 상품이 있으면 그 정보를, 아니면 자신의 정보를 반환합니다.
    /// </summary>
    protected ShopItemInfo GetRealShopItemInfo()
    {
        ShopProductStateInfo stateInfo;
        // Only CanBuyProduct decides here, while InvalidateButton also switches on
        // CanDisplayProduct; keep both in mind when changing either.
        if (m_shopItemInfo.HasLinkShopItem()
            && m_shopItemInfo.GetShopProductStateInfo(out stateInfo)
            && false == stateInfo.CanBuyProduct())
        {
            // 추가 판매의 정보
            return Engine.Instance.ShopDataManager.GetShopItem(m_shopItemInfo.LinkTableID).Info;
        }

        return m_shopItemInfo;
    }

    /// <summary>
    /// 파괴
    /// </summary>
    public void Dispose()
    {
        // Called by ShopMiniDialog.DestroyRenderer; the object is removed at the end of the frame.
        Destroy(this.gameObject);
    }
    #endregion
}
