/*
 * Runs a shop dialog. SetData or a navigation pick sets the shop type, then rebuilds the top goods
 * bar, the banners and the tab buttons. Choosing a tab loads that tab's available items from
 * ShopDataManager into a recycled scroll list, and OnInitItem fills each row as it appears. The
 * current shop type and m_tabType are shared state, and m_tabType is reset to -1 before each
 * rebuild because the tab-choice methods ignore a repeated index. On IosReview servers the
 * navigation, withdrawal button, new badges and configured items are hidden. For Normal shop tab 3
 * the banner is swapped for a mileage panel, and rewards from purchases and mileage claims are
 * shown one at a time from a queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

public class ShopDialog : ShopBaseDialog
{
    /// <summary>Tab positions of the main shop.</summary>
    public enum ShopTabType
    {
        Gem = 1,
    }

    [Serializable]
    public struct Exception
    {
        public ShopType shopType;
        public int tabIndex;
        public int[] itemList;
    }

    [SerializeField]
    private UIWrapContentEx m_wrappedContentEx;

    [HeaderAttribute("텝")]
    [SerializeField]
    private UIButton _inventoryMenuTabButtonRenderer;
    [SerializeField]
    private UIGrid m_tabContainerGrid;
    /// <summary>
    /// 세로형 탭을 위한 탭 컨테이너
    /// </summary>
    [SerializeField]
    private GameObject _shopMenuBar;

    [SerializeField]
    private GameObject _withdrawalGameObject;

    /// <summary>
    /// 상점 메뉴 바(가로형 탭까야 클라이언트 기본 자원을 쓸 수 있다)
    /// </summary>
    [SerializeField]
    private TabContainer _shopMenuTabContainer;

    [SerializeField]
    private TopGoodsBar m_topGoodsBarPrefeb;

    [SerializeField]
    private UITextureLoaderFromAssetBundle m_backgroundTexture;

    /// <summary>
    /// Base value added to each row's data index to give its renderer an identifier; for example
    /// base 1000 and row 4 give 1004.
    /// </summary>
    [SerializeField]
    private int m_rendererIdentifireNumber;
    /// <summary>
    /// Index of the tab whose items are loaded; -1 means none, so the next tab choice always
    /// reloads.
    /// </summary>
    private int m_tabType = -1;
    /// <summary>
    /// Base value for the identifiers of newly created vertical tab buttons.
    /// </summary>
    [SerializeField]
    private int m_tabIdentifireNumber;

    [SerializeField]
    [HeaderAttribute("청약 철회")]
    private UILabel m_infoButtonLabel;

    [SerializeField]
    private ShopBanner m_banner;

    [SerializeField]
    private ShopNavigation m_naviagation;

    [SerializeField]
    [HeaderAttribute("상점 안내문구 출력부")]
    protected UILabel m_speechLabel;
    [SerializeField]
    protected int[] m_npcSpeechStrs;
    [SerializeField]
    protected float m_speechDisplayTime;
    private CostumePrevShowDialog m_costumePrevShowDialog;
    [SerializeField]
    private CostumePrevShowDialog m_costumePrevShowDialogPrefab;
    [SerializeField]
    private UILabel m_gachaShopMsg;

    /// <summary>
    /// Items shown for the current tab after filtering; SetShopItem rebuilds it, and
    /// CheckItemPurchaseTypeIsCash reads it.
    /// </summary>
    private List<WrapShopItemInfo> m_itemInfoList = new List<WrapShopItemInfo>();

    [HeaderAttribute("IOS Review Exception Option")]
    [SerializeField]
    private Exception[] m_iosReviewExceptions;

    [HeaderAttribute("ギルドショップ　ヘルプボタン")]
    [SerializeField]
    private GameObject m_guildShopHelpButton; // 길드상점 오버레이 도움말버튼

    [SerializeField]
    [HeaderAttribute("마일리지")]
    private GameObject m_mileageObject;
    [SerializeField]
    private UIButton m_mileageRewardButton;
    [SerializeField]
    private UIButton m_helpButton;
    /// <summary>
    /// Gauge marks and reward icons are indexed by mileage step minus one, so each needs at least
    /// Max_Mileage_RewardStep entries; the labels need at least three.
    /// </summary>
    [SerializeField]
    private GameObject[] m_gaugeMark;
    [SerializeField]
    private GameObject[] m_gaugeRewardIcon;
    [SerializeField]
    private UILabel[] m_gaugeLabel;
    [SerializeField]
    private UISlider m_gaugeSlier;
    [SerializeField]
    private UILabel m_currentMileageLabel;
    [SerializeField]
    private MileageRewardPopup m_mileageRewardPopup;

    [SerializeField]
    [HeaderAttribute("길드 탭 오픈")]
    private GameObject m_extendGuildTabContainer;
    [SerializeField]
    private UILabel m_extendGuildInfoLabel;
    [SerializeField]
    private GameObject m_extendGuildTabButton;

    UIScrollView _scrollViewTarget;

    private TopGoodsBar m_topGoodsBar;

    private const int buttonTabWidth = 160;

    private int m_showNarrativeIndex;

    /// <summary>
    /// Tab buttons shared by every shop type; the vertical layout only grows this list and hides
    /// the buttons it does not need.
    /// </summary>
    private List<InventoryTabButton> m_tabMenuList = new List<InventoryTabButton>();

    public Action<bool> ShowSystemDialog;
    public Action OnCloseEvent;

    protected override void Awake()
    {
        base.Awake();
        InitDepth();
    }

    /// <summary>
    /// Refreshes the tab new-badges every frame, so free-item flags show up without an explicit
    /// refresh call.
    /// </summary>
    private void Update()
    {
        InvaliateTabButtonNewBadges();
    }

    /// <summary>
    /// Creates the goods bar once, parented to this dialog, then sets its title and bar type from
    /// m_currentShopType. A type not listed keeps an empty title and NormalType.
    /// </summary>
    private void SetTopGoodsBar()
    {
        var m_timer = UIUnitConverter.ConvertMilliseconds(0) + UIStringDatas.GetStringData(UIStringDatas.StringData.TimeSetSecMode1);

        if (m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefeb) as TopGoodsBar;
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
        }

        string title = string.Empty;
        TopGoodsBarType barType = TopGoodsBarType.NormalType;

        switch (m_currentShopType)
        {
            case ShopType.Normal:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Shop);
                barType = TopGoodsBarType.NormalType;
                break;
            case ShopType.BlackMarket:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.BlackMarketShopTitleStr);
                barType = TopGoodsBarType.AkkadType;
                break;
            case ShopType.Guild:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildShopTitleStr);
                barType = TopGoodsBarType.GuildType;
                break;
            case ShopType.Gacha:
                title = UIStringDatas.GetStringData(UIStringDatas.StringData.Gacha);
                barType = TopGoodsBarType.NormalType;
                m_gachaShopMsg.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GachaTipsText);
                break;
        }

        // The bar's close action goes to OnButtonClick. Its index action opens a new shop dialog
        // when in Gacha, and otherwise switches this dialog to the Normal shop at that tab.
        m_topGoodsBar.SetData(title, OnButtonClick, index => {
            if (m_currentShopType == ShopType.Gacha)
            {
                //힘의 여신상 선택시 가차탭으로 보내주었을 때 다시 상점탭을 연다.
                Engine.Instance.UIContainer.CreateShopDialog(index);
            }
            else
            {
                SetData(ShopType.Normal, index);
            }
        }, null, barType);
    }

    /// <summary>
    /// Builds and fills the costume preview only while none exists; later calls are ignored while
    /// the field still holds that instance.
    /// </summary>
    void SetCostumeShow(CostumeRewardInfo data)
    {
        if (m_costumePrevShowDialog == null)
        {
            m_costumePrevShowDialog = Instantiate(m_costumePrevShowDialogPrefab) as CostumePrevShowDialog;
            m_costumePrevShowDialog.transform.parent = transform;
            m_costumePrevShowDialog.transform.localPosition = Vector3.zero;
            m_costumePrevShowDialog.transform.localScale = Vector3.one;
            m_costumePrevShowDialog.SetData(data);
        }
    }

    /// <summary>
    /// Order matters here: the shop type is set first because SetTopGoodsBar and CreateTabButtons
    /// read it, and the buttons must exist before SetVerticalTabChoice indexes m_tabMenuList.
    /// </summary>
    public void SetData(ShopType shopType, int tabIndex)
    {
        m_currentShopType = shopType;
        m_tabType = -1;
        SetTopGoodsBar();
        CreateTabButtons(m_currentShopType);
        // Clamps the requested tab into range: with 4 buttons, 7 becomes 3 and -2 becomes 0. With
        // no buttons the result is -1, which equals the reset m_tabType, so nothing loads.
        SetVerticalTabChoice(Mathf.Clamp(tabIndex, 0, m_tabMenuList.Count-1));

        SetBanner(shopType);

        SetIOSReviewServerException();

        // Navigation is optional; when present, picking a shop type in it routes to
        // OnSelectShopType.
        if (m_naviagation != null)
        {
            m_naviagation.Init(shopType);
            m_naviagation.OnSelectButton += OnSelectShopType;
        }
    }

    /// <summary>
    /// True as soon as any currently shown item is bought with Cash; an empty list gives false.
    /// </summary>
    private bool CheckItemPurchaseTypeIsCash()
    {
        for (int i = 0; i < m_itemInfoList.Count; i++)
        {
            if (m_itemInfoList[i].Info.PurchaseType == PurchaseType.Cash)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The navigation bar is hidden on IosReview servers and shown otherwise.
    /// </summary>
    private void SetIOSReviewServerException()
    {
        if (m_naviagation == null)
        {
            return;
        }

        if (Engine.ServerType == ServerLibrary.Packets.LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            m_naviagation.gameObject.SetActive(false);
        }
        else
        {
            m_naviagation.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike SetData, this always opens tab 0. For the Guild shop it first requests the player's
    /// own guild info, then rebuilds the bar, banners and tabs.
    /// </summary>
    private void OnSelectShopType(ShopType shopType)
    {
        m_currentShopType = shopType;
        m_tabType = -1;
        if (shopType == ShopType.Guild)
        {
            GuildInfo myGI = Engine.Instance.GuildManager.myGuildInfo;
            Engine.Instance.GuildManager.SendGuildInfoRequestPacket(myGI.GuildID, false);
        }
        SetTopGoodsBar();
        SetBanner(shopType);
        CreateTabButtons(m_currentShopType);
        SetVerticalTabChoice(0);
    }


    /// <summary>
    /// Keeps the banner table entries that match this shop type and whose own CheckBanner passes.
    /// It then updates the help button, because both depend on the shop type.
    /// </summary>
    private void SetBanner(ShopType type)
    {
        List<BannerItemInfo> datas = new List<BannerItemInfo>();
        foreach (BannerItemInfo info in BannerTable.GetAll().Values)
        {
            if (CheckType(type, info.m_type) && info.CheckBanner())
            {
                datas.Add(info);
            }
        }
        m_banner.SetData(datas);
        SetHelpButton();
    }

    /// <summary>
    /// Maps shop type to banner tag: Normal to "shop", Guild to "guild", BlackMarket to "explore"
    /// and Gacha to "gacha". On IosReview servers an "ios" banner matches every shop type.
    /// </summary>
    private bool CheckType(ShopType shopType, string bannerType)
    {
        if (Engine.ServerType == ServerLibrary.Packets.LoginConfirmPacket.ServerTypeEnum.IosReview && bannerType == "ios")
        {
            return true;
        }
        if (shopType == ShopType.Normal && bannerType == "shop")
        {
            return true;
        }
        if (shopType == ShopType.Guild && bannerType == "guild")
        {
            return true;
        }
        if (shopType == ShopType.BlackMarket && bannerType == "explore")
        {
            return true;
        }
        if (shopType == ShopType.Gacha && bannerType == "gacha")
        {
            return true;
        }
        return false;
    }

    private void SetHelpButton()
    {
        if (m_guildShopHelpButton == null)
        {
            return;
        }
        // The help button is shown only for Guild and Gacha, the two types OnButtonClickHelp
        // handles.
        m_guildShopHelpButton.SetActive(m_currentShopType == ShopType.Guild || m_currentShopType == ShopType.Gacha);
    }

    /// <summary>
    /// Fetches the tab's available items and keeps those that pass CheckIOSException. It then
    /// rebinds the wrap content, resetting scroll positions before and after the data and row
    /// callback are set.
    /// </summary>
    private void SetShopItem(ShopType shopType, int tabIndex)
    {
        WrapShopItemInfo[] infoList = Engine.Instance.ShopDataManager.GetAvailableItemList(shopType, tabIndex);
        m_itemInfoList.Clear();
        if (IsValidateShopItem(shopType, tabIndex) == true)
        {
            for (int i = 0; i < infoList.Length; i++)
            {
                if (CheckIOSException(shopType, tabIndex, infoList[i].Info))
                {
                    m_itemInfoList.Add(infoList[i]);
                }
            }
        }
        
        m_wrappedContentEx.ResetAllPosition();
        m_wrappedContentEx.SetDatas<WrapShopItemInfo>(m_itemInfoList);
        m_wrappedContentEx.onInitializeItem = OnInitItem;
        m_wrappedContentEx.ResetAllPosition();
    }

    private bool IsValidateShopItem(ShopType shopType, int tabIndex)
    {
        return true;
    }

    /// <summary>
    /// Returns true to keep an item. On non-review servers every item is kept. Otherwise an item is
    /// dropped when an entry matches both shop type and tab and lists its ShopTableID; for example
    /// {Normal, 1, [501]} hides item 501 only from Normal tab 1.
    /// </summary>
    bool CheckIOSException(ShopType type, int tabIndex, ShopItemInfo info)
    {
        if (Engine.ServerType != ServerLibrary.Packets.LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            return true;
        }

        for (int i = 0; i < m_iosReviewExceptions.Length; i++)
        {
            Exception ex = m_iosReviewExceptions[i];
            if (type == ex.shopType && tabIndex == ex.tabIndex)
            {
                for (int j = 0; j < ex.itemList.Length; j++)
                {
                    if (info.ShopTableID == ex.itemList[j])
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Called by the wrap content for each row it shows; data that is not a WrapShopItemInfo leaves
    /// the row unchanged.
    /// </summary>
    private void OnInitItem(GameObject go, int wrapIndex, int realIndex, object data)
    {
        WrapShopItemInfo info = data as WrapShopItemInfo;
        if (info == null)
        {
            return;            
        }

        ShopRenderer renderer = go.GetComponent<ShopRenderer>();
        if (renderer != null)
        {
            // The second argument is true only when the item has no minimum level requirement,
            // that is RequireMinLevel is 0.
            renderer.SetData(info, info.Info.RequireMinLevel == 0, OnShopClick, null, SetCostumeShow);
            renderer.CurrentShopType = m_currentShopType;
            // Uses realIndex, the item's position in the data, rather than the recycled slot
            // index, so each item gets a stable identifier.
            renderer.m_identifier.m_identifier = m_rendererIdentifireNumber + realIndex;
        }
    }

    /// <summary>
    /// Uses the horizontal TabContainer when one is assigned; otherwise it builds vertical buttons
    /// under _shopMenuBar.
    /// </summary>
    private void CreateTabButtons(ShopType type)
    {
        if (_shopMenuTabContainer != null)
        {
            SetHorizontalTabButtons(type);
            return;
        }

        SetVerticalTabButtons(type);
    }

    /// <summary>
    /// Sets the tab captions from the shop type's tab group and routes selection to
    /// SetHorizontalTabChoice. It selects index 0 and then collects each tab's InventoryTabButton
    /// into m_tabMenuList.
    /// </summary>
    private void SetHorizontalTabButtons(ShopType type)
    {
        _shopMenuTabContainer.SetTabbuttonText(Engine.Instance.ShopDataManager.GetTabGroup(type), false, true);
        _shopMenuTabContainer.OnTabSelected += SetHorizontalTabChoice;
        _shopMenuTabContainer.selectedTabbuttonIndex = 0;

        foreach (TabButton tabButton in _shopMenuTabContainer.listTabbuttons)
        {
            m_tabMenuList.Add(tabButton.GetComponent<InventoryTabButton>());
        }
    }

    /// <summary>
    /// A null tab group leaves the existing buttons as they are. Otherwise it creates only the
    /// missing buttons; for example, 3 existing buttons and 5 tabs create 2.
    /// </summary>
    private void SetVerticalTabButtons(ShopType type)
    {
        string[] tabStrs = Engine.Instance.ShopDataManager.GetTabGroup(type);
        if (tabStrs == null)
        {
            return;
        }

        if (tabStrs.Length > m_tabMenuList.Count)
        {
            int needCreateCount = tabStrs.Length - m_tabMenuList.Count;
            for (int i = 0; i < needCreateCount; i++)
            {
                UIButton button = Instantiate(_inventoryMenuTabButtonRenderer) as UIButton;
                InventoryTabButton tabButton = button.transform.GetComponent<InventoryTabButton>();
                tabButton.m_identifier.m_identifier = m_tabIdentifireNumber + i;
                button.transform.parent = _shopMenuBar.transform;
                button.transform.localScale = Vector3.one;
                m_tabMenuList.Add(tabButton);
            }
        }
        
        // The ribbon list is read in step with tabStrs, so it must have at least as many entries
        // as there are tabs.
        IList<ShopTabbuttonRibbonType> ribbonTypes = Engine.Instance.ShopDataManager.GetTabGroupRibbons(type);
        for (int j = 0; j < m_tabMenuList.Count; j++)
        {
            InventoryTabButton tabButton = m_tabMenuList[j];
            // Surplus buttons are hidden and their toggles cleared, so a selection left from a
            // shop type with more tabs does not stay checked.
            if (j >= tabStrs.Length)
            {
                tabButton.gameObject.SetActive(false);

                UIToggle toggle = tabButton.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = false;
                }

                continue;
            }
            tabButton.setData(tabStrs[j], j, SetVerticalTabChoice);
            tabButton.ShowRibbon(ribbonTypes[j]);
            tabButton.gameObject.SetActive(true);
        }

        m_tabContainerGrid.enabled = true;
    }

    /// <summary>
    /// Ignores a repeat of the loaded tab and an empty button list. It only reloads items and does
    /// not touch the withdrawal or mileage UI.
    /// </summary>
    public void SetHorizontalTabChoice(int index)
    {
        if (m_tabType == index)
            return;
        if (m_tabMenuList.Count <= 0)
            return;
        m_tabType = index;
        SetShopItem(m_currentShopType, index);
    }

    /// <summary>
    /// Items and the withdrawal button reload only when the chosen button has a UIToggle, but the
    /// mileage panel is updated either way. The index must be below the button count.
    /// </summary>
    public void SetVerticalTabChoice(int index)
    {
        if (m_tabType == index)
            return;
        if (m_tabMenuList.Count <= 0)
        {
            return;
        }

        UIToggle toggle = m_tabMenuList[index].GetComponent<UIToggle>();
        if (toggle != null)
        {
            toggle.value = true;
            m_tabType = index;
            SetShopItem(m_currentShopType, index);

            // Must come after SetShopItem, because the withdrawal check reads the freshly built
            // m_itemInfoList.
            SetWithDrawal(m_currentShopType, index);
        }

        SetMileageInfo(index);
    }

    /// <summary>
    /// Raises the close event before starting the fade-out, which is given a duration of 0.
    /// </summary>
    public void OnButtonClick()
    {
        if (OnCloseEvent != null)
        {
            OnCloseEvent();
        }

        fadeOutEffect(0.0f);
    }

    public void OnButtonClickHelp()
    {
        if (m_currentShopType == ShopType.Guild)
        {
            //ヘルプダイアログを開きます。
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Guild, SubHelpType.Help_Guild_2, transform);
        }
        else if (m_currentShopType == ShopType.Gacha)
        {
            Engine.Instance.UIContainer.ShowWithdrawalWebView();
        }
    }

    public void OnWithdrawalButtonClick()
    {
        Engine.Instance.UIContainer.ShowWithdrawalWebView();
    }

    /// <summary>
    /// Opens a purchase dialog priced in guild gold. Its confirm callback returns early when the
    /// guild lacks the gold or level.
    /// </summary>
    public void OnExtendGuildTabButtonClick()
    {
        string msg = UIStringDatas.GetStringData(UIStringDatas.StringData.Notice);
        string title = UIStringDatas.GetStringData(UIStringDatas.StringData.Notice);
        int cost = 0;
        int level = 1;
        Engine.Instance.UIContainer.CreatePurchaseDialog(0, msg, string.Empty, title, cost, ProductType.GuildGold,
            delegate
            {
                if (Engine.Instance.GuildManager.myGuildInfo.GuildGold < cost)
                {
                    return;
                }

                GuildInfo curInfo = Engine.Instance.GuildManager.myGuildInfo;
                if (curInfo.GuildLevel.RawValue < level)
                {
                    return;
                }
            }
            , null, string.Empty);
    }

    /// <summary>
    /// After the base handling, unlocks the selected shop table ID and redraws the mileage panel
    /// for the loaded tab.
    /// </summary>
    protected override void ShopBuyConfirmPacket(ShopPurchaseConfirmPacket packet)
    {
        base.ShopBuyConfirmPacket(packet);
        m_shopBuyProcess.UnLockShopTableID();
        SetMileageInfo(m_tabType);
    }

    protected override void RecieveItemProcess(ShopResultProduct resultProduct)
    {
        base.RecieveItemProcess(resultProduct);

        ShowReward();

        // Looks up the bought item by the selected table ID within the current shop type.
        ShopItemInfo item = Engine.Instance.ShopDataManager.GetShopItem(m_currentShopType, m_shopBuyProcess.SelectedShopTableID).Info;
        UIRecieveItemResult(resultProduct, item);
    }

    /// <summary>
    /// Shows one queued reward per call and subscribes itself to that window's close event, so
    /// rewards appear one after another; with 3 queued, the second shows when the first closes.
    /// </summary>
    protected override void ShowReward()
    {
        if (m_rewardElements.Count == 0)
            return;
        RewardInfo info = m_rewardElements.Dequeue();
        if (info.RewardType == RewardType.RewardMailBox)
        {
            NoticeWindow window = Engine.Instance.UIContainer.CreateRewardNotice(info, null);
            window.DestroyComplete += ShowReward;
        }
        else
        {
            ItemRewardCompleteDialog dialog = Engine.Instance.UIContainer.CreateItemRewardCompleteDialog(GetItemCause.Buy, info);
            dialog.OnDispose += ShowReward;
        }
    }

    /// <summary>
    /// Asks for free-item flags per tab even on IosReview, but returns there without touching the
    /// badges. The loop stops at the shorter of the two lists, so a count mismatch cannot index out
    /// of range.
    /// </summary>
    private void InvaliateTabButtonNewBadges()
    {
        IList<bool> result = Engine.Instance.ShopDataManager.GetFreeItemTabGroups(m_currentShopType);
        if (Engine.ServerType == ServerLibrary.Packets.LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            return;
        }

        for (int i = 0, count = Mathf.Min(m_tabMenuList.Count, result.Count); i < count; ++i)
        {
            if (m_tabMenuList[i] != null)
            {
                TabButton tabButton = m_tabMenuList[i].GetComponent<TabButton>();
                if (tabButton != null)
                {
                    tabButton.newIconVisible = result[i];
                    DisableGuildShopNewIcon(tabButton);
                }
            }
        }
    }

    /// <summary>
    /// In the Guild shop the new icon is forced off after the free-item flag sets it.
    /// </summary>
    private void DisableGuildShopNewIcon(TabButton tab)
    {
        if (m_currentShopType == ShopType.Guild)
        {
            tab.newIconVisible = false;
        }
    }

    /// <summary>
    /// Shows the withdrawal button only on non-review servers, in the Normal shop, on tab 0 or 1,
    /// and only when the current list contains a Cash item.
    /// </summary>
    private void SetWithDrawal(ShopType shopType, int tabIndex)
    {
        if (_withdrawalGameObject == null)
        {
            return;
        }

        if (Engine.ServerType == ServerLibrary.Packets.LoginConfirmPacket.ServerTypeEnum.IosReview ||
            shopType != ShopType.Normal ||
            (tabIndex != 0 && tabIndex != 1))
        {
            _withdrawalGameObject.SetActive(false);
            return;
        }

        _withdrawalGameObject.SetActive(CheckItemPurchaseTypeIsCash());
    }

    // 마일리지
    void SetMileageUI(bool isActive)
    {
        if(m_banner.gameObject.activeSelf == isActive)
        {
            m_banner.gameObject.SetActive(!isActive);
            if(isActive == false)
                SetBanner(m_currentShopType);
        }

        if(m_mileageObject.activeSelf != isActive)
            m_mileageObject.SetActive(isActive);
    }
    
    /// <summary>
    /// The mileage panel appears only for Normal shop tab 3 and when the banner-mileage formula
    /// value is nonzero; any other case restores the banner.
    /// </summary>
    void SetMileageInfo(int tabIndex)
    {
        if( (m_currentShopType != ShopType.Normal) || (tabIndex != 3) ||
            (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Shop_Banner_Millege).Value == 0)  )
        {
            SetMileageUI(false);
            return;
        }

        m_banner.StopShopBanner();
        SetMileageUI(true);

        var point = ShopDataManager.GetMileagePoint();
        var step = ShopDataManager.GetMileageStep();

        // set Mileage Gauge Label
        for (int i = 0; i < 3; ++i)
        {
            var stepNum = i + 1;
            MileageTable.MileageInfo info = MileageTable.Get(stepNum);
            // The format "##,##0" groups thousands and keeps at least one digit: 12345 gives
            // "12,345" and 0 gives "0".
            m_gaugeLabel[i].text = info.m_mileagePoint.ToString("##,##0");
        }

        // set Mileage Point
        m_currentMileageLabel.text = point.ToString("##,##0");

        SetMileageGaugePosition();
        SetMileageSlider();
        SetMileageRewardButton();
        SetMileageRewardIcon();
    }

    /// <summary>
    /// Fills the slider with the current points divided by the points of the highest step; for
    /// example, 1500 of 3000 gives 0.5.
    /// </summary>
    void SetMileageSlider()
    {
        var maxReward = FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value;
        float maxMileage = MileageTable.Get(maxReward).m_mileagePoint;
        float currentMileage = ShopDataManager.GetMileagePoint();

        float ratio = currentMileage / maxMileage;
        m_gaugeSlier.value = ratio;
    }

    /// <summary>
    /// Places each step mark along a 600-unit gauge starting at the slider's local x; for example,
    /// a 1000-point step with a 3000 maximum sits 200 units right of the start.
    /// </summary>
    void SetMileageGaugePosition()
    {
        var maxReward = FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value;
        float maxMileage = MileageTable.Get(maxReward).m_mileagePoint;

        float startGaugePosX = m_gaugeSlier.gameObject.transform.localPosition.x;
        float gaugeLength = 600f;

        for (int i = 0; i < FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value; ++i)
        {
            var stepNum = i + 1;
            MileageTable.MileageInfo info = MileageTable.Get(stepNum);
            float currentGaugePosX = gaugeLength * info.m_mileagePoint / maxMileage;

            m_gaugeMark[i].transform.localPosition = new Vector3(startGaugePosX + currentGaugePosX, m_gaugeMark[i].transform.localPosition.y, m_gaugeMark[i].transform.localPosition.z);
        }
    }

    // 보상 버튼 활성화 여부
    void SetMileageRewardButton()
    {
        // The claim button is enabled exactly when IsMileageRewardPossible is true.
        if(IsMileageRewardPossible())
            m_mileageRewardButton.isEnabled = true;
        else
            m_mileageRewardButton.isEnabled = false;
    }

    // 보상 슬라이드 아이콘 활성화 여부
    void SetMileageRewardIcon()
    {
        // A step's icon shows when its threshold has been reached but the step is not yet claimed.
        // For example, with thresholds 1000, 2000 and 3000, 2500 points and step 1, only step 2's
        // icon shows.
        var point = ShopDataManager.GetMileagePoint();
        var step = ShopDataManager.GetMileageStep();
        var maxReward = FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value;

        for (int i = 0; i < maxReward; ++i)
        {
            var index = i + 1;
            MileageTable.MileageInfo info = MileageTable.Get(index);
            
            if(point >= info.m_mileagePoint)
            {
                if(step < index)
                    m_gaugeRewardIcon[i].SetActive(true);
                else
                    m_gaugeRewardIcon[i].SetActive(false);
            }
            else
            {
                m_gaugeRewardIcon[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns false once the claimed step reaches the maximum. Otherwise it checks only the next
    /// step: step 1 with a 2000-point threshold and 2500 points gives true.
    /// </summary>
    bool IsMileageRewardPossible()
    {
        var point = ShopDataManager.GetMileagePoint();
        var step = ShopDataManager.GetMileageStep();
        
        if (step >= FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value)
            return false;

        // 보상에 필요한 점수
        var nextStep = step + 1;
        MileageTable.MileageInfo needMileageInfo = MileageTable.Get(nextStep);

        if(point >= needMileageInfo.m_mileagePoint)
            return true;
        
        return false;
    }

    void OpenQuestionInfoDialog()
    {
        Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Mileage, SubHelpType.Help_Mileage_1, null, false);
    }

    public void OnMileageRewardButton(GameObject gameObject)
    {
        // Acts only for the reward button's own object, and checks eligibility again before
        // sending.
        if(gameObject == m_mileageRewardButton.gameObject)
        {
            if(IsMileageRewardPossible())
            {
                SendMileageRewardPacket();
            }
        }
    }

    /// <summary>
    /// Opens the reward list popup only when it is not already showing.
    /// </summary>
    public void OnMileageRewardListButton(GameObject gameObejct)
    {
        if(!m_mileageRewardPopup.gameObject.activeSelf)
        {
            m_mileageRewardPopup.gameObject.SetActive(true);
            m_mileageRewardPopup.OpenDialog();
        }
    }

    public void OnMileageRewardListButtonPress()
    {
        if(!m_mileageRewardPopup.gameObject.activeSelf)
        {
            m_mileageRewardPopup.gameObject.SetActive(true);
            m_mileageRewardPopup.OpenDialog();
        }
    }

    /// <summary>
    /// Together with the press handler, this makes the popup stay open only while the button is
    /// held.
    /// </summary>
    public void OnMileageRewardListButtonRelease()
    {
        if(m_mileageRewardPopup.gameObject.activeSelf)
            m_mileageRewardPopup.gameObject.SetActive(false);
    }

	public void OnQuestionButton(GameObject gameObject)
	{
        if(gameObject == m_helpButton.gameObject)
        {
            OpenQuestionInfoDialog();
        }
	}

    void SendMileageRewardPacket()
    {
        // Blocks the screen for up to 3 seconds, then sends the request in a coroutine. Success
        // goes to ReceiveMileageRewardPacket and failure to FailMileageRewardPacket; both disable
        // the dimmer.
        Engine.Instance.UIContainer.BlockScreen(false, 3.0f);
        MileageRewardRequestPacket packet = new MileageRewardRequestPacket();
        StartCoroutine(new PacketBoomerangForGameServer<MileageRewardRequestPacket, MileageRewardConfirmPacket>(
            packet, UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed),
            UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Failed)).Go(this, ReceiveMileageRewardPacket, true, FailMileageRewardPacket, false));
    }

    void ReceiveMileageRewardPacket(MileageRewardConfirmPacket packet)
    {
        Engine.Instance.UIContainer.DisableDimmer();
        // On success it stores the new point and step and redraws the panel. It clears the shared
        // reward queue and queues one mailbox reward whose count is the number of mails received.
        if(packet.IsSuccess)
        {
            ShopDataManager.SetMileageInfo(packet.MileagePoint, packet.MileageRewardStep);
            SetMileageInfo(m_tabType);

            m_rewardElements.Clear();

            if (packet.MailBoxInfos.Length > 0)
            {
                RewardInfo receiveItemRewardInfo = new RewardInfo(RewardType.RewardMailBox, packet.MailBoxInfos.Length);
                Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);
                m_rewardElements.Enqueue(receiveItemRewardInfo);
            }

            ShowRewardMileage();
        }
        else
        {
            Debug.Log("MileageRewardConfirmPacket : Success : false");
        }
    }

    void FailMileageRewardPacket(PacketBoomerangResult packet)
    {
        Engine.Instance.UIContainer.DisableDimmer();
        Debug.Log("MileageRewardConfirmPacket : Fail");
    }

    /// <summary>
    /// Works like ShowReward, but once the queue is empty it calls CheckAllMileageNotice. That
    /// notice therefore follows the last reward window, or comes right away when nothing is queued.
    /// </summary>
    void ShowRewardMileage()
    {
        if (m_rewardElements.Count == 0)
        {
            CheckAllMileageNotice();
            return;
        }

        RewardInfo info = m_rewardElements.Dequeue();
        if (info.RewardType == RewardType.RewardMailBox)
        {
            NoticeWindow window = Engine.Instance.UIContainer.CreateRewardNotice(info, null);
            window.DestroyComplete += ShowRewardMileage;
        }
        else
        {
            ItemRewardCompleteDialog dialog = Engine.Instance.UIContainer.CreateItemRewardCompleteDialog(GetItemCause.Buy, info);
            dialog.OnDispose += ShowRewardMileage;
        }
    }

    void CheckAllMileageNotice()
    {
        // Compares the values from GetMileagePoint and GetMileageStep with those from
        // GetOldMileagePoint and GetOldMileageStep. It returns when the two points are equal or
        // either is -1.
        var oldPoint = ShopDataManager.GetMileagePoint();
        var oldStep = ShopDataManager.GetMileageStep();
        var oldStep_temp = ShopDataManager.GetOldMileageStep();
        var oldPoint_temp = ShopDataManager.GetOldMileagePoint();
        var maxReward = FormulaTable.Get(FormulaDataTitle.Max_Mileage_RewardStep).Value;

        if(oldPoint == oldPoint_temp || oldPoint == -1 || oldPoint_temp == -1)
            return;

        MileageTable.MileageInfo maxMileageInfo = MileageTable.Get(maxReward);
        string stepNumStr = string.Empty;
        string formatMsg = UIStringDatas.GetStringData(UIStringDatas.StringData.MileageRewardStepInformation4);

        // The notice is built only when the old point reached the highest threshold and the
        // current step is below the old step.
        if(oldPoint_temp >= maxMileageInfo.m_mileagePoint && oldStep < oldStep_temp)
        {
            // Lists every step whose threshold the current point has reached; with thresholds
            // 1000, 2000 and 3000 and 2200 points, the text becomes "1, 2".
            for (int i = 0; i < maxReward; ++i)
            {
                var stepNum = i + 1;
                maxMileageInfo = MileageTable.Get(stepNum);
                if(oldPoint >= maxMileageInfo.m_mileagePoint)
                {
                    if(stepNum == 1)
                        stepNumStr = "1";
                    else
                        stepNumStr += ", " + stepNum;
                }
            }

            if(stepNumStr == string.Empty)
                return;
            var resultMsg = string.Format(formatMsg, stepNumStr);
            Engine.Instance.UIContainer.CreateNotice(true ,  resultMsg, null);
        }
    }
}
