/*
 * Runs the village HUD: it sets up the top, bottom and right-hand menus and shows or hides them,
 * routes button taps to dialogs and server requests, and keeps new-item badges current. Awake
 * hides the badges, lays out platform-specific buttons and requests missing challenge-mode data.
 * Start builds the goods bar and common menu bar, starts the inner state machine and the polling
 * coroutines. Many dialogs are opened only after a MissionStatusUpdate request returns, and the
 * handler merges the updated missions into MissionManager first. Two gates guard button taps:
 * m_isPossibleButtonEvent follows the menu fade tweens, and isButtonEnable debounces single taps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using Assets.Script.Common;
using Assets.Script.Engine;
using Assets.Script.Service;

using Boomerang = PacketBoomerangForGameServer<ServerLibrary.Packets.EnterAuctionRequestPacket, ServerLibrary.Packets.EnterAuctionConfirmPacket>;
using MissionBoomerang = PacketBoomerangForGameServer<ServerLibrary.Packets.MissionStatusUpdateRequestPacket, ServerLibrary.Packets.MissionStatusUpdateConfirmPacket>;
using Engine = Assets.Script.Engine.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;

public class VillageHUDScene : HUDScene
{
    #region Anchor Top

	[HeaderAttribute("-Anchor Top")]
    [SerializeField]
    private GameObject m_topObjectGameObject;

    [SerializeField]
    private VillageTypeTopGoodsBar m_TopGoodsBarPrefab;    

    [SerializeField]
    private UIButton m_mailBoxButton;
    [SerializeField]
    private UIButton m_chatButton;    
    
    [SerializeField]
    private UIButton m_chatEventButton;
    [SerializeField]
    private UIButton m_cafeButton;

    [SerializeField]
    private GameObject m_chatButtonBadge;
    
    [SerializeField]
    private UISprite m_hideSpriteLeft;
    [SerializeField]
    private UISprite m_hideSpriteRight;
    [SerializeField]
    private UILabel m_mailBoxCount;
    [SerializeField]
    private GameObject m_modal;
    [SerializeField]
    private UILabel m_connectKeepButtonLabel;
    [SerializeField]
    private UIButton m_connectKeepButton;
    [SerializeField]
    private UIButton m_GachaShopButton;

    #endregion

    #region Anchor Bottom

    [SerializeField, HeaderAttribute("-Anchor Bottom")]
    private UIButton m_rebornButton;
    [SerializeField]
    private UIButton m_combatButton;
    [SerializeField]
    private UIButton m_challengeModeButton;
    /// <summary>
    /// Assigned from outside; SetChallengeButtonIconByClassType writes the class-specific sprite
    /// name into it.
    /// </summary>
    public UISprite m_challengeIconSprite;
    [SerializeField]
    private UIButton m_randomRaidButton;               
    [SerializeField]
    private UIButton m_grownPackageButton;
    [SerializeField]
    private UIButton m_partyButton;
    [SerializeField]
    private UIButton m_exploreButton;
    [SerializeField]
    private UIButton m_guildButton;
    [SerializeField]
    private UIButton m_dispatchButton;

    [SerializeField]
    private UIContainerProxy m_flatRateButtonDayLabel;
    /// <summary>
    /// Sequential product ID passed to the popup request when the flat-rate button is tapped; -1 in
    /// that request means no filter.
    /// </summary>
    public int m_flatRateSequentialID;

    public UILabel m_dispatchTime;

    [SerializeField]
    private GameObject m_EliteRaidEffectObj;
    [SerializeField]
    private GameObject m_EliteRaidEffectPos;
    [SerializeField]
    private GameObject m_EliteRaidEffectSprite;
    public UISprite m_eliteRaidButtonSprite;
    /// <summary>
    /// Runtime instance cloned from m_EliteRaidEffectObj under m_EliteRaidEffectPos; null when no
    /// effect is showing, which is how the code decides whether to create it again.
    /// </summary>
    private GameObject m_EliteRaidEffect;

    [SerializeField]
    private GameObject m_rebornButtonEffect;

    [SerializeField]
    private GameObject m_guildBattlePossibleTimeObj;

    /// <summary>
    /// Map IDs from the last successful CoopEliteBattleMapID response; onEliteRaidTimeCheck walks
    /// every one of them.
    /// </summary>
    private MapID[] m_eliteRaidMapIDs;

    #endregion

    #region Anchor Bottom Right

    [SerializeField, HeaderAttribute("-Anchor Bottom Right")]    
    private UIToggle m_eventToggle;
    [SerializeField]
    private UIButton m_eventButton;    
    [SerializeField]
    private UIButton m_attendButton;
    [SerializeField]
    private UIToggle m_shopToggle;
    [SerializeField]
    private UIButton m_shopButton;    
    [SerializeField]
    private UIButton m_flatRateButton;
    [SerializeField]
    private UIButton m_blackMarketButton;

    [SerializeField]
    private UIButton m_treasureChestButton;
    [SerializeField]
    private GameObject m_treasureChestGameObject;

    [SerializeField]
    private GameObject m_treasureChestCountGameObject;

    [SerializeField]
    private UIButton m_inventoryButton;
    [SerializeField]
    private UIButton m_purchaseAttendButton;
    [SerializeField]
    private UIButton m_sealedBookButton;
    [SerializeField]
    private MenuButtonContainer m_shopMenuContainer;
    [SerializeField]
    private MenuButtonContainer m_attendMenuContainer;

    #endregion

    #region Anchor Bottom Button Newbadge

    [SerializeField, HeaderAttribute("-Anchor Bottom Button Newbadge")]
    private GameObject m_inventoryNewBadge;
    [SerializeField]
    private GameObject m_noticeBoardNewBadge;
    [SerializeField]
    private Transform m_treasureChestButtonNewBadge;
    [SerializeField]
    private Transform m_guildButtonNewBadge;
    [SerializeField]
    private GameObject m_challengeButtonNewBadge;
    [SerializeField]
    private Transform m_dispatchButtonNewBadge;

    [SerializeField]
    private Transform m_grownPackageNewBadge;
    [SerializeField]
    private Transform m_shopButtonNewBadge;

    [SerializeField]
    private Transform m_treasureChestCountButtonNewBadge;

    [SerializeField]
    private Transform m_eventNewMark;
    [SerializeField]
    private Transform m_shopNewMark;
    [SerializeField]
    private Transform m_gachaShopNewMark;

    #endregion
   
    [SerializeField]
    private GameObject m_sealedBookNewMark;

    [SerializeField]
    private ShopBanner m_banner;

    public VillageMenuRenderer m_menuRenderer;
    public ChannelMoveDialog m_channelMoveDialogPref;
    public TooltipRenderer m_tooltipRanderer;    

    /// <summary>
    /// Public callbacks that the scene owner assigns. Several are copied into the common menu bar
    /// in InitCommonMenuBar, so they must be set before Start runs.
    /// </summary>
    public System.Action<bool> OnCharacterStatusChanged;
    public System.Action<int> OnChangeEquip;
    public System.Action OnQuestList;
    public System.Action OnSkillList;
    public System.Action<MapID> OnSpecialMode;
    public System.Action<FriendsListDialog> OnFriendListDialog;
    public System.Action<int> OnCreateFriendListDialog;
    public System.Action OnCampFireEnter;
    public System.Action OnTownEnter;
    public System.Action<int> OnChangeVillage;
    public System.Action OnPartyCampEnter { get; set; }
    public System.Action OnConnectKeepRewardRequest;
    public System.Action OnItemLevelupSuccess;
    public System.Action<MapID> OnCreateInfinityTowerInfoDialog;
    public System.Action<MapID> OnAbyssDungeonInfoDialog;
    public System.Action OnStartRoomDialogAni;
    public System.Action PlayMissionRewardAni;
    public System.Action OnCreateTimeLimitDialog;
    public System.Action<int> OnCreateMissionDialog;
    public System.Action<System.Action> OnStorageDialog;

    private WorldMapDialog m_worldMapDialog;
    private WorldMapDialog m_eliteWorldMapDialog;
    /// <summary>
    /// True while the inventory dialog bundle is loaded; CreateWorldMapDialog uses it to create the
    /// world map almost transparent behind an open inventory.
    /// </summary>
    public bool IsOpenedInventory
    {
        get
        {
            return Engine.Instance.UIContainer.IsLoaded(UIBundleType.InventoryDialog);
        }
    }

    private bool m_isPlayingTutorial;
    public bool IsPlayingTutorial
    {
        set
        {
            m_isPlayingTutorial = value;
        }
        get
        {
            return m_isPlayingTutorial;
        }
    }

    /// <summary>
    /// Set only once the reward dialog has been created; while it is non-null
    /// CreateWorldMapRewardDialog returns without sending a request.
    /// </summary>
    private WorldMapRewardDialog m_worldMapRewardDialog;

    private CommonMenuBar m_commonMenuBar;
    private UIContainer m_uiContainer;

    /// <summary>
    /// Set in Start from WebEvent and cleared in ShowEventNotice; the repeating store refresh
    /// copies it into the notice-board badge and the event mark.
    /// </summary>
    private bool m_noticeBoardNewMark;

    [HideInInspector]
    public bool m_isNeedCheckEliteRaidBossTime;
    /// <summary>
    /// Stays MapID.Invalid until a CoopEliteBattleMapID response gives a valid first map; until
    /// then CheckEliteRaidSpecialBossOpenState asks the server again instead of starting the time
    /// check.
    /// </summary>
    private MapID EliteRaidMapID = MapID.Invalid;
    private Coroutine m_eliteRaidGoTimeCoroutine;

    private InnerState m_innerState;    
    /// <summary>
    /// Set by IsMoving so that the next SetJoyStickEnabled override call skips its menu fade once.
    /// </summary>
    bool m_prevSceneIsBattleZone = false;

    /// <summary>
    /// Mail count from the last frame; Update compares against it so the label is rewritten only
    /// when the count changes.
    /// </summary>
    private int m_mailBoxNewItemCount;

    /// <summary>
    /// Debounce for OnButtonClick: cleared when a tap is accepted and set again by the dialog
    /// creators or half a second later by onButtonsEnableTrue.
    /// </summary>
    private bool isButtonEnable = true;

    /// <summary>
    /// Gets the DialogOpener on this object, adding one if missing, and points its delegate at
    /// OpenDialog on every read, so callers always receive an opener wired to this scene.
    /// </summary>
    public DialogOpener dialogOpener
    {
        get
        {
            DialogOpener dialogOpener = GetComponent<DialogOpener>();
            if (dialogOpener == null)
            {
                dialogOpener = gameObject.AddComponent<DialogOpener>();
            }
            dialogOpener.openDialogDelegate = new DialogOpener.OpenDialogDelegate(OpenDialog);
            return dialogOpener;
        }
    }

    [HideInInspector]
    public int m_latestCleardQuestWorldCategoryId = int.MinValue;
    /// <summary>
    /// Tab index handed to the mission diary dialog; the mission dialog builders reset it to -1
    /// after use.
    /// </summary>
    private int m_showCurrentTab = -1;
        
    private EventNoticeDialog m_eventNoticeDialog;
    private Webview m_webView;    
    /// <summary>
    /// Cleared when a sequential popup request starts and set when a popup is shown;
    /// OnPremiumCRMAllShow returns early if a popup appeared.
    /// </summary>
    private bool m_premiumCRMShowCheck = false;

    /// <summary>
    /// Hides the right menu with zero duration, which also re-enables button events right away,
    /// because RightMenuVisibleMode unlocks immediately when duration is 0 or less.
    /// </summary>
    private void Awake()
    {
        RightMenuVisibleMode(false, 0.0f);
        m_grownPackageNewBadge.gameObject.SetActive(false);
        m_shopButtonNewBadge.gameObject.SetActive(false);
        m_treasureChestButtonNewBadge.gameObject.SetActive(false);
        m_treasureChestCountButtonNewBadge.gameObject.SetActive(false);
        m_eventNewMark.gameObject.SetActive(false);
        m_shopNewMark.gameObject.SetActive(false);
        m_gachaShopNewMark.gameObject.SetActive(false);
        m_guildButtonNewBadge.gameObject.SetActive(false);
        m_challengeButtonNewBadge.SetActive(false);
		m_dispatchButtonNewBadge.gameObject.SetActive(false);
        SetSealedBookNewMark();

        // Each challenge-mode info is requested only when not yet cached and is stored only on a
        // successful reply, so a failed request leaves it null and InvalidateChallengeButton
        // treats it as no reward.
        if (Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo == null)
        {
            FreeForAllInfoRequestPacket freeForAllInfoRequestPacket = new FreeForAllInfoRequestPacket();
            var boomerang = new PacketBoomerangForGameServer<FreeForAllInfoRequestPacket, FreeForAllInfoConfirmPacket>(freeForAllInfoRequestPacket);
            this.StartCoroutine(boomerang.Go(this, (FreeForAllInfoConfirmPacket receivedPacket) =>
            {
                if (receivedPacket.IsSuccess == true)
                {
                    Engine.Instance.ChallengeModeDataManager.SetFreeForAllInfoConfirmPacket(receivedPacket);
                }
            }));
        }

        if (Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo == null)
        {
            RankingLeagueInfoRequestPacket rankingLeagueInfoRequestPacket = new RankingLeagueInfoRequestPacket();
            var boomerang = new PacketBoomerangForGameServer<RankingLeagueInfoRequestPacket, RankingLeagueInfoConfirmPacket>(rankingLeagueInfoRequestPacket);
            this.StartCoroutine(boomerang.Go(this, (RankingLeagueInfoConfirmPacket receivedPacket) =>
            {
                if (receivedPacket.IsSuccess == true)
                {
                    Engine.Instance.ChallengeModeDataManager.SetRankingLeagueInfo(receivedPacket.RankingLeagueInfo);
                }
            }));
        }

        Engine.Instance.TreasureChestManager.RequestTreasureBoxInfoRequestPacketGO(this);

        // The mailbox and chat-event buttons move so that no gap is left where a hidden cafe
        // button would be. On iPhone the cafe button is always hidden; elsewhere the layout
        // follows whether the cafe button is active in the prefab.
        if ((RuntimePlatform.IPhonePlayer) == UnityEngine.Application.platform)
        {
            m_cafeButton.gameObject.SetActive(false);
            m_mailBoxButton.gameObject.transform.localPosition = new Vector3(590.0f, -108, 0);
            m_chatEventButton.gameObject.transform.localPosition = new Vector3(520, -97, 0);
        }
        else
        {
            var testCafeButtonActive = m_cafeButton.gameObject.activeSelf;
            if (testCafeButtonActive == true)
            {
                m_cafeButton.gameObject.transform.localPosition = new Vector3(590.0f, -108, 0);
                m_mailBoxButton.gameObject.transform.localPosition = new Vector3(520.0f, -108, 0);
                m_chatEventButton.gameObject.transform.localPosition = new Vector3(450.0f, -97, 0);
            }
            else
            {
                m_mailBoxButton.gameObject.transform.localPosition = new Vector3(590.0f, -108, 0);
                m_chatEventButton.gameObject.transform.localPosition = new Vector3(520.0f, -97, 0);
            }            
        }

        // A formula value of 0 turns a feature off; each such button is then hidden for the life
        // of the scene.
        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_TreasureBoxButton).Value == 0)
        {
            m_treasureChestButton.gameObject.SetActive(false);
        }

        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_SealedBookButton).Value == 0)
        {
            m_sealedBookButton.gameObject.SetActive(false);
        }

        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_DispatchButton).Value == 0)
        {
            m_dispatchButton.gameObject.SetActive(false);
        }

        if(LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Raid).Value == 0)
        {
            m_randomRaidButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the chat UI and re-evaluates the reborn button with value true, so it shows only at
    /// max level when reincarnation is enabled.
    /// </summary>
    public void InitializeDialogs()
    {
        InitChatDialog();        

        SetRebornButton(true);
    }

    private void InitChatDialog()
    {
        // Only the village and whisper channels are set up here. The history request uses the
        // current VillageID, and the chat container then fades to alpha 0 over 0.1 seconds.
        var target = new ChatType[] { ChatType.Village, ChatType.Whisper };
        Engine.Instance.UIContainer.InitChat(target, 1f);
        Engine.Instance.VillageServerConnector.RequestVillageChatHistory(Engine.Instance.VillageID);
        OnTweenChatUI(false, 0.1f);
    }

    /// <summary>
    /// Relies on m_uiContainer, which Start assigns just before calling this. Parenting under
    /// m_hideSpriteRight makes the bar fade together with the right-hand menu.
    /// </summary>
    private void InitCommonMenuBar()
    {
        m_commonMenuBar = m_uiContainer.CreateCommonMenuBar(transform);
        m_commonMenuBar.transform.parent = m_hideSpriteRight.transform;
        // These assignments copy the delegate values held right now; if the scene's public action
        // fields are reassigned later, the menu bar keeps the old ones.
        m_commonMenuBar.OnCampFireEnterDelegate = this.OnCampFireEnter;
        m_commonMenuBar.OnTownEnterDelegate = this.OnTownEnter;
        m_commonMenuBar.OnChangeVillageDelegate = this.OnChangeVillage;
        m_commonMenuBar.OnCreateFriendListDialog = this.OnCreateFriendListDialog;
        m_commonMenuBar.ModalOfHudScene = m_modal;
        m_commonMenuBar.onUseBuffEvent = villageUI.OnClickUseBuffEvent;
        m_commonMenuBar.OnCreateMissionDialog = this.OnCreateMissionDialog;
        m_commonMenuBar.OnCreateTimeLimitDialog = this.OnCreateTimeLimitDialog;
        m_commonMenuBar.OnStorageDialog = this.OnStorageDialog;
        m_commonMenuBar.OnActionDialog = ReqEnterAuction;
        m_commonMenuBar.ButtonClickEvent = ToggleDeactive;
        m_commonMenuBar.Initialize();
        m_commonMenuBar.OnEventNoticeDialog = ShowEventNotice;
    }    

    /// <summary>
    /// Order matters here: m_uiContainer has to be set before InitCommonMenuBar, and the goods bar
    /// exists only after the block below. In the iOS review server type the purchase and event
    /// buttons are hidden first.
    /// </summary>
    void Start()
    {
        if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            m_grownPackageButton.gameObject.SetActive(false);
            m_flatRateButton.gameObject.SetActive(false);
            m_attendButton.gameObject.SetActive(false);
            m_eventButton.gameObject.SetActive(false);                                              
            m_treasureChestButton.gameObject.SetActive(false);            
            m_eventToggle.gameObject.SetActive(false);
            m_blackMarketButton.gameObject.SetActive(false);
            m_banner.gameObject.SetActive(false);
        }

        m_connectKeepButton.gameObject.SetActive(false);

        SetNewMailCount();
        ShowInventoryNewMark();
        SetBanner();
        m_uiContainer = Engine.Instance.UIContainer;        
        // The goods bar is created only once and placed under the right hide sprite at x = -640,
        // so it fades with the right menu.
        if (m_villageTypeTopGoodsBar == null)
        {
            m_villageTypeTopGoodsBar = GameObject.Instantiate(m_TopGoodsBarPrefab) as VillageTypeTopGoodsBar;
            m_villageTypeTopGoodsBar.transform.parent = m_hideSpriteRight.transform;
            m_villageTypeTopGoodsBar.transform.localScale = Vector3.one;
            m_villageTypeTopGoodsBar.transform.localPosition = new Vector3(-640.0f, 0f, 0f);
        }
        m_villageTypeTopGoodsBar.SetData(OnCreateShopDialog, villageUI);
        m_villageTypeTopGoodsBar.onShowDialog = SetCommonMenuBarState;
        InitCommonMenuBar();

        m_noticeBoardNewMark = WebEvent.IsNewNotiBoard();
        // The inner state machine starts with EventAttendState; UpdateInnerState advances it every
        // frame.
        m_innerState = new EventAttendState();
        m_innerState.Start(this);
        IsPlayingTutorial = Engine.Instance.TutorialGuideManager.PlayVillageStart();

        SetChallengeButtonIconByClassType();

        // Clears the cash buyer's in-progress flags before it replays pending purchases.
        CashBuyer.Instance.ClearProcessingStates();
        CashBuyer.Instance.ProcessPendingPurchase();

        m_EliteRaidEffectSprite.SetActive(false);
        CheckEliteRaidSpecialBossOpenState();

        ShowPurchaseAttenButton();

        m_shopMenuContainer.UpdateStretchedBG();
        m_attendMenuContainer.UpdateStretchedBG();

        StartCoroutine(OnGuildBattlePossibleTime());
    }

    /// <summary>
    /// OnEnable and OnDisable add and remove the same two handlers, so a disabled HUD gets no
    /// elite-raid or mission updates and repeated enabling does not register them twice.
    /// </summary>
    private void OnEnable()
    {
        Engine.Instance.EventUIManager.AddOnUpdateEvent(CheckEliteRaidSpecialBossOpenState);
        Engine.Instance.MissionManager.OnMissionsUpdated += SetSealedBookNewMark;
    }

    private void OnDisable()
    {
        Engine.Instance.EventUIManager.DeleteOnUpdateEvent(CheckEliteRaidSpecialBossOpenState);
        Engine.Instance.MissionManager.OnMissionsUpdated -= SetSealedBookNewMark;
    }

    public void InvalidateCommonMenuButtons()
    {
        if (m_commonMenuBar != null)
        {
            m_commonMenuBar.OnMissionsUpdated();                
        }
    }

    /// <summary>
    /// Shows the purchase-attendance button only when at least one PurchaseAttendInfos entry
    /// exists, and always hides it on the review server. The shop container background is then
    /// re-stretched to fit the visible buttons.
    /// </summary>
    public void ShowPurchaseAttenButton()
	{
        if(Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
		{
            m_purchaseAttendButton.gameObject.SetActive(false);
            return;
        }

        bool bShow = (
            (Engine.Instance.PurchaseAttendInfos != null) &&
            (Engine.Instance.PurchaseAttendInfos.Length > 0)
        );
        m_purchaseAttendButton.gameObject.SetActive(bShow);
		m_shopMenuContainer.UpdateStretchedBG();
    }

    /// <summary>
    /// Returns for the ShowWaiting, LoseAndDontShow and Done states and shows the notice in every
    /// other state. Any platform other than Android gets the iOS survey URL.
    /// </summary>
    private void ShowAndroidResearchDialogShow()
    {
        switch (Engine.ResearchLinkDialogState)
        {
            case ResearchNoticeState.ShowWaiting: return;
            case ResearchNoticeState.LoseAndDontShow: return;
            case ResearchNoticeState.Done: return;
        }

        var url = Application.platform == RuntimePlatform.Android
            ? UIStringDatas.GetString(UIStringDatas.StringData.AndroidResearchURL)
            : UIStringDatas.GetString(UIStringDatas.StringData.IosResearchURL);

        var ui = Engine.Instance.UIContainer;
        ui.CreateNoticeDialog(
            DialogType.OK, 
            UIStringDatas.GetString(UIStringDatas.StringData.Notice), 
            UIStringDatas.GetString(UIStringDatas.StringData.WriteResearchButtonLabel), 
            UIStringDatas.GetString(UIStringDatas.StringData.ResearchNoticeDesc), 
            () =>
            {
                UnityEngine.Application.OpenURL(url);
            });

        // Saving the shown flag means ShowResearchPopup does not call this again in later
        // sessions.
        LocalDataContainer.ResearchDialogShowState = true;
        LocalDataContainer.SaveData();
    }

    /// <summary>
    /// Entry point for the sequential-product popups; onComplete runs once the popup chain finishes
    /// or the request fails.
    /// </summary>
    public void RequestSequentialShopProductPopupRequestPacket(
        System.Action onComplete, 
        int sequentialId = -1, 
        bool isShowEvent = false)
    {
        m_premiumCRMShowCheck = false;
        this.StartCoroutine(RequestSequentialShopProductPopupRequestPacketCo(onComplete, sequentialId, isShowEvent));
    }

    private IEnumerator RequestSequentialShopProductPopupRequestPacketCo(
        System.Action onComplete, 
        int sequentialId, 
        bool isShowEvent)
    {
        var packet = new SequentialShopProductPopupRequestPacket();
        var boo = new PacketBoomerangForGameServer<
            SequentialShopProductPopupRequestPacket,
            SequentialShopProductPopupConfirmPacket>(packet);

        // Waits for the server round trip; products are stored in ShopDataManager only on success,
        // and on failure the caller still gets onComplete so its flow continues.
        yield return boo.Go(this);

        if (boo.Result == PacketBoomerangResult.Success)
        {
            Engine.Instance.ShopDataManager.SetSequentialShopProduct(
                boo.receivedPacket.SequentialShopProducts);

            this.OpenSequentialProductPopupStore(onComplete, sequentialId, isShowEvent);
        }
        else
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Shows at most one popup per call. A product qualifies when its shop table ID is above 0, it
    /// is not marked do-not-show (checked only when isShowEvent is set), IsShownPopupStoreList
    /// reports it as not shown, and it matches sequentialID unless that is -1. Closing the popup
    /// calls this method again for the next product. The chain ends when no product qualifies; the
    /// history is then saved and onComplete runs.
    /// </summary>
    private void OpenSequentialProductPopupStore(
        System.Action onComplete, 
        int sequentialID = -1, 
        bool isShowEvent = false)
    {
        var engine = Engine.Instance;
        var shopDataManager = engine.ShopDataManager;

        var list = shopDataManager.GetSequentialShopProduct();

        // History is loaded only in event mode; when it stays null the do-not-show filter and the
        // saves below are skipped.
        DontShowEventHistory eventHistory = null;
        if (isShowEvent)
        {
            eventHistory = new DontShowEventHistory();
            eventHistory.LoadFromData(DontShowEventHistory.ShowCrmHistoryDataPath);
        }

        for (int i = 0; i < list.Count; i++)
        {
            var cachedId = list[i].ShopTableID;

            if (eventHistory != null &&
                cachedId > 0 &&
                eventHistory.IsDoNotShow(cachedId.ToString()))
            {
                continue;
            }

            if (0 < list[i].ShopTableID &&
                false == shopDataManager.IsShownPopupStoreList(list[i].ShopTableID))
            {
                // Example: with sequentialID 5, only the entry whose SequentialShopProductTableID
                // is 5 can be shown; -1 lets every entry through.
                if (sequentialID != -1 &&
                    sequentialID != list[i].SequentialShopProductTableID)
                {
                    continue;
                }

                var noticeShopDialog = engine.UIContainer.CreateNoticeShopDialog(
                    list[i].ShopTableID,
                    forceReopen: true);

                noticeShopDialog.ShowCRMToggleState(isShowEvent);

                if (noticeShopDialog != null)
                {
                    // On close: a ticked do-not-show box records this product's ID, the history is
                    // saved, and the chain continues by re-entering this method with the same
                    // arguments.
                    noticeShopDialog.OnDispose = delegate()
                    {
                        if (isShowEvent)
                        {
                            var isDoNotShow = noticeShopDialog.DoNotShowState();
                            if (isDoNotShow == true)
                            {
                                eventHistory.DoNotShow(cachedId.ToString());
                            }
                        }

                        if (eventHistory != null)
                        {
                            eventHistory.SaveData(DontShowEventHistory.ShowCrmHistoryDataPath);
                        }

                        this.OpenSequentialProductPopupStore(onComplete, sequentialID, isShowEvent);
                    };
                }

                m_premiumCRMShowCheck = true;

                // Returning here waits for the popup to be closed; onComplete is not called until
                // the chain runs out of products.
                return;
            }
        }

        if (eventHistory != null)
        {
            eventHistory.SaveData(DontShowEventHistory.ShowCrmHistoryDataPath);
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Reopens the quest book through mission type 2 and passes the just-cleared quest ID so the
    /// dialog can point to it.
    /// </summary>
    public void ReceiveQuestRewardConfirm(MissionQuestBookInfo info)
    {
        var currentClearId = info.ID;
        GetMissionData(2, 0, currentClearId);
    }



    /// <summary>
    /// Clears the engine's reserved opener to None before dispatching, so a reservation is used
    /// only once. The params_ casts set what callers must pass: an int at index 0 for Shop, a MapID
    /// for the room types, and a GuildID then an int for the guild info dialogs.
    /// </summary>
    public IEnumerator OpenDialog(DialogOpener.DialogOpenerType targetDialog, params object[] params_)
    {
        Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo(DialogOpener.DialogOpenerType.None);

        var selectDungeonAction = Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();

        switch (targetDialog)
        {
            case DialogOpener.DialogOpenerType.Inventory: this.showInventoryDialog(null); break;
            case DialogOpener.DialogOpenerType.Shop: this.OnCreateShopDialog((int)params_[0]); break;
            case DialogOpener.DialogOpenerType.GameModeSelection: this.CreateGameModeDialog(); break;
            case DialogOpener.DialogOpenerType.InfinityTowerSelection: selectDungeonAction.OnInfinityTowerChoice(); break;
            case DialogOpener.DialogOpenerType.InfinityTowerRoom: selectDungeonAction.OnInfinityTower((MapID)params_[0]); break;
            case DialogOpener.DialogOpenerType.League: selectDungeonAction.OnPvpLeage(); break;
            case DialogOpener.DialogOpenerType.RaidSelection: selectDungeonAction.OnRaid(); break;
            case DialogOpener.DialogOpenerType.AbyssSelection: selectDungeonAction.OnAbyss(); break;
            case DialogOpener.DialogOpenerType.AbyssRoom: selectDungeonAction.OnAbyssDungeonInfoDialog((MapID)params_[0]); break;
            // The argument chooses the day-dungeon variant: 0 for the day dungeon, 1 for the
            // weekend room, 2 for the weekday gold dungeon.
            case DialogOpener.DialogOpenerType.DayDungeon: selectDungeonAction.OnWeekDayDungeonChoice(0); break;
            case DialogOpener.DialogOpenerType.WeekendDungeonRoom: selectDungeonAction.OnWeekDayDungeonChoice(1); break;
            case DialogOpener.DialogOpenerType.WeekdayGoldDungeon: selectDungeonAction.OnWeekDayDungeonChoice(2); break;
            case DialogOpener.DialogOpenerType.FreeForAll: selectDungeonAction.OnFreeForAll(); break;
            case DialogOpener.DialogOpenerType.ResultSecneToInventory: this.showInventoryDialog(null); break;
            case DialogOpener.DialogOpenerType.ResultSecneToShop: this.OnCreateShopDialog(0); break;
            case DialogOpener.DialogOpenerType.ResultSecneToSkill: Engine.Instance.UIContainer.CreateSkillDialog(); break;
            case DialogOpener.DialogOpenerType.WorldMap: GetMissionData(3, 0); break;
            case DialogOpener.DialogOpenerType.EliteWorldMap: GetMissionData(4, 0); break;
            case DialogOpener.DialogOpenerType.GuildInfoDialog:
            case DialogOpener.DialogOpenerType.RecommendationGuildInfoDialog:
                Engine.Instance.UIContainer.CreateGuildInfoDialog((GuildID)params_[0], (int)params_[1]);
                break;
            case DialogOpener.DialogOpenerType.ResultSecneToShopElite: this.OnCreateShopDialog(0); break;
            case DialogOpener.DialogOpenerType.ResultSecneToSkillElite: Engine.Instance.UIContainer.CreateSkillDialog(); break;
            case DialogOpener.DialogOpenerType.GuildMapDialog:
                Engine.Instance.UIContainer.CreateGuildMapDialog();
                break;
            case DialogOpener.DialogOpenerType.GuildVersusDialog:
                Engine.Instance.UIContainer.CreateGuildVersusDialog();
                break;
        }

        yield return null;
    }

    /// <summary>
    /// Calls the base method directly, which skips this class's override. The HUD and chat are
    /// hidden at once with zero duration, and the flag stops the next override call from fading the
    /// menus back.
    /// </summary>
    public void IsMoving()
    {
        m_prevSceneIsBattleZone = true;
        base.SetJoyStickEnabled(true);

        var alpha = 0.0f;
        TweenAlpha.Begin(m_hideSpriteRight.gameObject, 0.0f, alpha);
        TweenAlpha.Begin(m_topObjectGameObject, 0.0f, alpha);        
        if (Engine.Instance.UIContainer.ChatObjContainer != null)
        {
            TweenAlpha.Begin(Engine.Instance.UIContainer.ChatObjContainer, 0.0f, alpha);
        }        
    }    

    /// <summary>
    /// Advances the inner state machine and polls the mail count every frame.
    /// </summary>
    void Update()
    {
        UpdateInnerState();

        if (Engine.Instance.MailBoxManager.GetTotalMailCount() != m_mailBoxNewItemCount)
        {
            m_mailBoxNewItemCount = Engine.Instance.MailBoxManager.GetTotalMailCount();
            SetNewMailCount();
        }
    }

    /// <summary>
    /// Stopping by name before starting keeps exactly one refresh loop running however often this
    /// is called.
    /// </summary>
    public void StartRepeatUpdateStoreInfos()
    {
        this.StopCoroutine("RepeatUpdateStoreInfos");
        this.StartCoroutine("RepeatUpdateStoreInfos");
    }

    /// <summary>
    /// Never ends on its own; it ticks once a second and does work only while this component is
    /// active. Badge updates are skipped on the review server.
    /// </summary>
    IEnumerator RepeatUpdateStoreInfos()
    {
        while (true)
        {
            if (NGUITools.GetActive(this) == true)
            {
                Engine.Instance.ShopDataManager.UpdateAllShopProductStateInfos();

                var product = Engine.Instance.ShopDataManager.GetShopItem(7000001);

                ShopProductStateInfo productState;
                if (product != null && product.Info.GetShopProductStateInfo(out productState) && false == productState.CanBuyProduct())
                {
                    var nowDateTime = Util.ConvertUnix2DateTime(Util.GetUnixTimeNow());
                    var targetDate = Util.ConvertUnix2DateTime(productState.NextAvailableRemainSec);
                    // One day is added to the time left before the span is formatted in days.
                    // Example: a product available again in 2 days 5 hours shows 3 days 5 hours,
                    // passed to the Day format.
                    var targetDateTimeSpan = (targetDate - nowDateTime).Add(new TimeSpan(1, 0, 0, 0));

                    m_flatRateButtonDayLabel.SetText(Util.GetString(targetDateTimeSpan, DateTimeFormatType.Day));
                    m_flatRateButtonDayLabel.gameObject.SetActive(true);
                }
                else
                {
                    m_flatRateButtonDayLabel.gameObject.SetActive(false);
                }

                if (Engine.ServerType != LoginConfirmPacket.ServerTypeEnum.IosReview)
                {
                    ShowInventoryNewMark();
                    InvalidateSpecialPackageButton();
                    InvalidateShopButton();
                    InvalidateGachaShopButton();
                    InvalidateTreasureChestButton();
                    InvalidateGuildButton();
                    InvalidateDispatchButton();
                    InvalidateChallengeButton();                    
                }                
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// None hides both badges and New_Badge shows only the plain badge. Any other badge type shows
    /// the count badge, whose label is the enum's integer value.
    /// </summary>
    private void InvalidateTreasureChestButton()
    {
        if (TreasureChestManager.ETreasureBadgeType.None == Engine.Instance.TreasureChestManager.BadgeType())
        {
            m_treasureChestButtonNewBadge.gameObject.SetActive(false);
            m_treasureChestCountButtonNewBadge.gameObject.SetActive(false);
        }
        else if(TreasureChestManager.ETreasureBadgeType.New_Badge == Engine.Instance.TreasureChestManager.BadgeType())
        {
            if (null != m_treasureChestButtonNewBadge)
            {
                m_treasureChestButtonNewBadge.gameObject.SetActive(true);                
            }            
            m_treasureChestCountButtonNewBadge.gameObject.SetActive(false);
        }
        else
        {
            if (null != m_treasureChestCountButtonNewBadge)
            {
                m_treasureChestCountButtonNewBadge.gameObject.SetActive(true);

                var showCount = (int)Engine.Instance.TreasureChestManager.BadgeType();
                m_treasureChestCountButtonNewBadge.FindChild("Label").GetComponent<UILabel>().text = showCount.ToString();
            }            
            m_treasureChestButtonNewBadge.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The growth badge shows when any of the Base, Special1 or Special2 packages has something to
    /// claim. The notice-board badge and event mark both follow m_noticeBoardNewMark.
    /// </summary>
    private void InvalidateSpecialPackageButton()
    {
        var isReceived = Engine.Instance.ShopDataManager.HasGrowthPackageSomethingToReceive(
            GrowthPackageType.Base,
            GrowthPackageType.Special1,
            GrowthPackageType.Special2);
        m_grownPackageNewBadge.gameObject.SetActive(isReceived);

        m_noticeBoardNewBadge.gameObject.SetActive(m_noticeBoardNewMark);

        m_eventNewMark.gameObject.SetActive(m_noticeBoardNewMark);
    }

    private void InvalidateShopButton()
    {
        var freeItemTabGroups = Engine.Instance.ShopDataManager.GetFreeItemTabGroups(ShopType.Normal);
        // IndexOf(true) is 0 or more when at least one tab group has a free item, which lights
        // both the shop badge and the shop mark.
        var hasFreeItem = freeItemTabGroups.IndexOf(true) >= 0;

        if (null != m_shopButtonNewBadge)
        {
            m_shopButtonNewBadge.gameObject.SetActive(hasFreeItem);

            m_shopNewMark.gameObject.SetActive(hasFreeItem);
        }
    }

    private void InvalidateGachaShopButton()
    {
        var freeItemTabGroups = Engine.Instance.ShopDataManager.GetFreeItemTabGroups(ShopType.Gacha);
        var hasFreeItem = freeItemTabGroups.IndexOf(true) >= 0;

        if (null != m_gachaShopNewMark)
        {
            m_gachaShopNewMark.gameObject.SetActive(hasFreeItem);
        }
    }

    /// <summary>
    /// The badge is lit by a guild mission clear or by any pending guild reward. The mission check
    /// applies only to a joined guild: pending accept infos count as a clear, and otherwise the
    /// guild formula chooses between the weekly and non-weekly clear tests.
    /// </summary>
    private void InvalidateGuildButton()
    {
        GuildMemberInfo memberInfo;
        Engine.Instance.GuildManager.FindMyGuildMemberInfo(out memberInfo);

        var missionStoryModeInfo = Engine.Instance.MissionManager.GetSyncedMissionStoryMode(
            "Stage_Join_History",
            MissionStoryModeInfo.MissionStoryModeConditionSpecial.GuildBattle);
        var IsRewardGuildLeaagueMission = false;
        var isGuildMissionClear = false;

        // 길드 미션
        if (Engine.Instance.GuildManager.HasJoinedGuild() == true)
        {
            // 길드 신청 한 경우
            if (Engine.Instance.GuildManager.myGuildAcceptInfos.Count > 0)
            {
                isGuildMissionClear = true;   
            }
            else if(GuildFormulaTable.GetGuildFormulaInfo(GuildFormulaName.UseGuildMissionWeeklyTab).Value == 0)
            {
                isGuildMissionClear = Engine.Instance.GuildManager.IsGuildMissionClearNotWeekly();
            }
            else
            {
                isGuildMissionClear = Engine.Instance.GuildManager.IsGuildMissionClear();
            }
        }

        // 길드 리그
        if ((missionStoryModeInfo != null && missionStoryModeInfo.NowCount > missionStoryModeInfo.Repeat_Count)
            // 출석 보상
            || memberInfo.IsReward || memberInfo.IsAttendReward                 
            || (memberInfo.LastWeekContribution >= GuildContributionRewardTable.GetGuildContributionRewardInfo(0).Min
            && !memberInfo.IsContributionReward))
        {
            IsRewardGuildLeaagueMission = true;
        }

        var isNewMark = isGuildMissionClear || IsRewardGuildLeaagueMission;
        m_guildButtonNewBadge.gameObject.SetActive(isNewMark);
    }

    /// <summary>
    /// Both challenge-mode infos are requested in Awake and are stored only on success. Until both
    /// have arrived, a missing info counts as no reward.
    /// </summary>
    private void InvalidateChallengeButton()
    {
        m_challengeButtonNewBadge.SetActive(
            (Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo != null
             && Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.IsReward == true)
            || (Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo != null
             && Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.IsReward == true));
    }

    /// <summary>
    /// Shows the dispatch badge from the manager's check; a null or empty time string hides the
    /// timer label, otherwise it shows the text.
    /// </summary>
    private void InvalidateDispatchButton()
    {
        bool bIsDecKing = Engine.Instance.DispatchManager.CheckDispatchNewBad();
        m_dispatchButtonNewBadge.gameObject.SetActive(bIsDecKing);
        string sTime = Engine.Instance.DispatchManager.CheckDispatchTimeStaring();
        if (sTime.IsNullOrEmpty())
        {
            m_dispatchTime.gameObject.SetActive(false);
        }
        else
        {
            m_dispatchTime.gameObject.SetActive(true);
            m_dispatchTime.text = sTime;
        }
    }
    
    public void ShowResearchPopup()
    {
        if (LocalDataContainer.ResearchDialogShowState == false)
        {
            this.ShowAndroidResearchDialogShow();
        }
    }

    /// <summary>
    /// Dialog-opener entry shows the menu at once with duration 0; the normal path fades in over
    /// 0.3 seconds.
    /// </summary>
    public void SetStartMenuVisibleMode(bool isOpenerType)
    {
        var duration = 0.3f;
        if (isOpenerType == true)
        {
            duration = 0f; // Fade In효과가 없이 바로 보여진다.
        }

        RightMenuVisibleMode(true, duration);
    }

    /// <summary>
    /// Each frame the current state's Update returns true to keep running. On false, the state's
    /// End runs, its next state replaces it and is started; a null next state ends the machine.
    /// </summary>
    void UpdateInnerState()
    {
        if (m_innerState == null)
        {
            return;
        }

        if (m_innerState.Update(this))
        {
            return;
        }

        m_innerState.End(this);
        m_innerState = m_innerState.GetNextState();
        if (m_innerState != null)
        {
            m_innerState.Start(this);
        }
    }

    /// <summary>
    /// Class IDs 0 to 4 each map to a fixed sprite name and any other ID falls back to
    /// ChallengeIcon5. The name goes on both the icon sprite and the button's normal sprite.
    /// </summary>
    private void SetChallengeButtonIconByClassType()
    {
        var classId = Engine.Instance.Player.ClassID;
        string spriteName;

        if (classId == 0)
        {
            spriteName = "ChallengeIcon";
        }
        else if (classId == 1)
        {
            spriteName = "ChallengeIcon3";
        }
        else if (classId == 2)
        {
            spriteName = "ChallengeIcon2";
        }
        else if (classId == 3)
        {
            spriteName = "ChallengeIcon4";
        }
        else if (classId == 4)
        {
            spriteName = "ChallengeIcon6";
        }
        else
        {
            spriteName = "ChallengeIcon5";
        }

        m_challengeIconSprite.spriteName = spriteName;
        m_challengeModeButton.normalSprite = spriteName;
    }
    
    /// <summary>
    /// Normally hides the right menu while the joystick is enabled and shows it while disabled.
    /// After IsMoving, the first call consumes the flag and leaves the menus as they are.
    /// </summary>
    public override void SetJoyStickEnabled(bool state)
    {
        base.SetJoyStickEnabled(state);
        
        if (m_prevSceneIsBattleZone == true)
        {
            m_prevSceneIsBattleZone = false;
            return;
        }
        
        RightMenuVisibleMode(!state, 0.3f);
    }

    /// <summary>
    /// The reborn button is not toggled directly; SetRebornButton still requires max level and the
    /// reincarnation feature for it to appear when value is true.
    /// </summary>
    public void AllButtonActiveState(bool value)
    {
        m_mailBoxButton.gameObject.SetActive(value);
        m_inventoryButton.gameObject.SetActive(value);
        m_combatButton.gameObject.SetActive(value);
        m_challengeModeButton.gameObject.SetActive(value);
        m_shopButton.gameObject.SetActive(value);
        m_chatButton.gameObject.SetActive(value);

        SetRebornButton(value);
    }

    /// <summary>
    /// With the reincarnation feature off the button is always hidden. Otherwise it shows only when
    /// value is true and the player level equals the max class level; the default false hides it.
    /// The button effect's particles are enabled in every case past the feature check.
    /// </summary>
    public void SetRebornButton(bool value = false)
    {        
        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Reincarnation).Value == 0)
        {
            m_rebornButton.gameObject.SetActive(false);
            return;
        }

        var maxLevel = new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value);

        if (m_rebornButtonEffect != null)
        {
            m_rebornButtonEffect.GetComponent<UIParticleSystem>().UseParticleEnable = true;
        }
        if (value == true)
        {
            if (Engine.Instance.PlayerInfo.Level == maxLevel)
            {
                m_rebornButton.gameObject.SetActive(true);
            }
            else
            {
                m_rebornButton.gameObject.SetActive(false);
            }
        }
        else
        {
            m_rebornButton.gameObject.SetActive(false);
        }
    }

    public void SetNewMailCount()
    {
        var newMailCount = Engine.Instance.MailBoxManager.GetTotalMailCount();

        // With no mail the label is made almost transparent rather than deactivated, and its old
        // text is kept.
        if (0 == newMailCount)
        {
            m_mailBoxCount.alpha = 0.001f;
        }
        else
        {
            m_mailBoxCount.alpha = 1;
            m_mailBoxCount.text = newMailCount.ToString();
        }
    }

    /// <summary>
    /// Uses &gt;= on the raw stat level, while SetRebornButton compares PlayerInfo.Level for
    /// equality.
    /// </summary>
    public bool MaxLevelCheck()
    {
        var MaxLevel = FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value;
        var maxLevelCheck = Engine.Instance.Player.Stat.Level.RawValue >= MaxLevel;
        return maxLevelCheck;
    }

    private void ShowInventoryNewMark()
    {
        if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            return;
        }

        bool itemNewMark = Engine.Instance.InventoryManager.HasNewArrivalAllItems();
        // The single | makes all three inventory checks run even when an earlier one is already
        // true.
        bool thingsNewMark = (
            Engine.Instance.InventoryManager.HasNewArrivalPet()
            | Engine.Instance.InventoryManager.IsNewArrivalStackItem(StackItemType.Rune)
            | Engine.Instance.InventoryManager.IsNewArrivalStackItem(StackItemType.PetUpgradeMaterial));

        SetNewInventoryMark(itemNewMark || thingsNewMark);
    }

    private void SetNewInventoryMark(bool state)
    {
        m_inventoryNewBadge.SetActive(state);
    }

    /// <summary>
    /// Locks button events and fades the right menu, top bar and chat to alpha 1 or 0. Events
    /// unlock at once when duration is 0 or less, or when a show tween finishes by calling
    /// SetButtonEventState. A fade-out with a positive duration leaves events locked until a later
    /// show.
    /// </summary>
    public void RightMenuVisibleMode(bool state, float duration = 0.3f)
    {
        ToggleDeactive();
        m_isPossibleButtonEvent = false;
        var alpha = state ? 1 : 0;
        var tween = TweenAlpha.Begin(m_hideSpriteRight.gameObject, duration, alpha);
        TweenAlpha.Begin(m_topObjectGameObject, duration, alpha);
        OnTweenChatUI(state, duration);
        if (duration <= 0)
        {
            m_isPossibleButtonEvent = true;
        }
        if (state == true)
        {
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "SetButtonEventState";
        }

        if (m_rebornButtonEffect != null)
        {
            m_rebornButtonEffect.SetActive(state);
        }
    }

    private void OnTweenChatUI(bool state, float duration = 0.1f)
    {
        if (Engine.Instance.UIContainer.ChatObjContainer != null)
        {
            TweenAlpha.Begin(Engine.Instance.UIContainer.ChatObjContainer, duration, state ? 1 : 0);
        }
    }

    public void SetButtonEventState()
    {
        m_isPossibleButtonEvent = true;
    }

    /// <summary>
    /// The visibility callback hides the HUD while the inventory is shown (see UIVisibleMode) and
    /// plays the open voice line. Speech bubbles hide at once and come back only from the dispose
    /// callback, after the caller's onDispose.
    /// </summary>
    public void showInventoryDialog(System.Action onDispose = null)
    {
        Engine.Instance.UIContainer.CreateInventoryDialog((bool bShow) =>
        {
            if (OnCharacterStatusChanged != null)
                OnCharacterStatusChanged(bShow);
            UIVisibleMode(bShow);

            if (bShow == true)
            {
                UIVoiceManager.Instance.PlayVoice(PlayVoicePoint.OPEN_INVENTORY);
            }
        },
            () =>
            {
                if (onDispose != null)
                {
                    onDispose();
                }
                SpeechBubbleVisibleRefresh();
            });
        m_uiContainer.GetSpeechBubbleContainers().SetContainerVisibleMode(false, 0.2f);
        isButtonEnable = true;
    }

    private void SpeechBubbleVisibleRefresh()
    {
        m_uiContainer.GetSpeechBubbleContainers().SetContainerVisibleMode(true, 0.2f);
    }

    /// <summary>
    /// Depth is passed on to MailBoxAction.Show; releasing isButtonEnable right away lets the next
    /// tap through without waiting for the half-second timer.
    /// </summary>
    public void ShowMailBox(int nDepth)
    {
        var mailBoxAction = Engine.Instance.ContentsLogicManager.Get<MailBoxAction>();
        mailBoxAction.Show(nDepth, null);

        isButtonEnable = true;
    }

    public void CreateCharacterInfoDialog(CreatureInfo target, CreatureRankingInfo rankingInfo, string guildName)
    {
        m_uiContainer.CreateCharacterInfoDialog(target, rankingInfo, guildName);
    }
    
    /// <summary>
    /// Handed to the quest dialog as its dungeon callback; the chosen map goes to
    /// SelectWorldAction.
    /// </summary>
    public void onDungeonAction(MapID mapID)
    {
        var selectWorldAction = Engine.Instance.ContentsLogicManager.Get<SelectWorldAction>();
        selectWorldAction.OnSelect(mapID);
    }

    void onMailButtonClick()
    {
        onMouseClicked(gameObject);
    }

    void ToggleDeactive()
    {
        m_eventToggle.value = false;
        m_shopToggle.value = false;
    }

    /// <summary>
    /// The event and shop toggles close and the common menu bar collapses even when the tap is
    /// rejected. A tap passes only when the fade gate and the debounce are both open; the debounce
    /// is then closed and reopened half a second later by onButtonsEnableTrue unless a handler
    /// reopens it sooner. Each target is checked on its own.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        ToggleDeactive();
        SetCommonMenuBarState(false);

        if (IsPossibleButtonEvent == false)
        {
            return;
        }

        if (isButtonEnable == false)
        {
            return;
        }

        isButtonEnable = false;

        // The cafe button only writes the user name to the dev log.
        if (target == m_cafeButton.gameObject)
        {
            Util.DevLogFormat("UserName : {0}", Engine.Instance.UserName);
        }

        if (target == m_mailBoxButton.gameObject)
        {
            this.ShowMailBox(0);
        }

        if (target == m_inventoryButton.gameObject)
        {
            this.showInventoryDialog(null);
        }

        // Combat opens the world map through mission type 3, which refreshes missions first.
        if (target == m_combatButton.gameObject)
        {
            GetMissionData(3, 0);
        }
        if (target == m_challengeModeButton.gameObject)
        {
            CreateGameModeDialog();
        }

        if (target == m_shopButton.gameObject)
        {            
            this.OnCreateShopDialog((int)0);            
        }

        if (target == m_GachaShopButton.gameObject)
        {
            m_uiContainer.CreateGachaMenuDialog(ShopType.Gacha);
        }

        if (target == m_grownPackageButton.gameObject)
        {
            this.CreateGrowthPackageDialog();
        }

        if (target == m_flatRateButton.gameObject)
        {
            this.OnPremiumPackageButtonClick();
        }

        if (target == m_attendButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateAttenDialog();
        }

        if (target == m_eventButton.gameObject)
        {
            ShowEventNotice();
        }

        if (target == m_menuRenderer.m_button.gameObject)
        {
            ShowSystemDialog(false);
        }

        if (target == m_randomRaidButton.gameObject)
        {
            var selectDungeonAction = Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();
            selectDungeonAction.OnEliteRaid();
        }

        if (target == m_exploreButton.gameObject)
        {
            Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>().OnExplorationChoice();
        }

        if (target == m_partyButton.gameObject)
        {
            CreateParty();
        }
        if (target == m_treasureChestButton.gameObject)
        {
            CreateTreasureChest();
        }

        // A valid guild info opens the guild map; without a guild the list dialog opens so the
        // player can find one.
        if (target == m_guildButton.gameObject)
        {
            var guildManager = Engine.Instance.GuildManager;
            if (guildManager.myGuildInfo.IsValidGuildInfo() == true)
            {                
                Engine.Instance.UIContainer.CreateGuildMapDialog();
            }
            else
            {                
                Engine.Instance.UIContainer.CreateGuildListDialog();
            }
        }
        if (target == m_dispatchButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateDispatchDialog();
        }
        if (target == m_blackMarketButton.gameObject)
        {
            Engine.Instance.UIContainer.CreateShopDialog(ShopType.BlackMarket);
        }

        // The max-level and feature checks are repeated here, so a visible button does not open
        // the dialog once either condition fails.
        if (target == m_rebornButton.gameObject)
        {
            if (Engine.Instance.PlayerInfo.Level == new Level(FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value)
                && LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Reincarnation).Value != 0)
            {
                CreateRebornConfirmDialog();
            }
        }
        if (target == m_purchaseAttendButton.gameObject)
        {
            OnShowPurchaseAttendDialog(0);
        }
        if (m_sealedBookButton != null && target == m_sealedBookButton.gameObject)
        {
            CreateSealedBookDialog();
        }

        StartCoroutine(onButtonsEnableTrue());
    }

    public void ShowEventNotice()
    {
        this.ShowEventNotice(WebEvent.GetEventNotiBoardUrl());
    }

    /// <summary>
    /// Clearing the new-mark flag lets the next store refresh hide the notice badges. Any earlier
    /// web view is closed before the new one is created, and CloseWebView is passed as the popup's
    /// close callback so the two close together.
    /// </summary>
    public void ShowEventNotice(string url)
    {
        m_noticeBoardNewMark = false;
        CloseWebView();
        m_webView = Util.CreateWebView(Engine.Instance.UIRoot, url, new Vector2(0f, 90f), Vector2.zero, null);
        m_eventNoticeDialog = Engine.Instance.UIContainer.CreateEventNoticePopUp(
            UIStringDatas.GetStringData(UIStringDatas.StringData.PushTitleNotice), null, CloseWebView);
    }

    /// <summary>
    /// Shows the purchase-attendance entries one after another: closing entry n queues entry n + 1.
    /// Example: with 3 infos it shows indices 0, 1 and 2, and index 3 returns because it is not
    /// below the length.
    /// </summary>
    void OnShowPurchaseAttendDialog(int nStartIdx = 0)
    {
        if (Engine.Instance.PurchaseAttendInfos == null || Engine.Instance.PurchaseAttendInfos.Length <= nStartIdx)
        {
            return;
        }

        var info = Engine.Instance.PurchaseAttendInfos[nStartIdx];

        Engine.Instance.UIContainer.CreateAttendPurchaseDialog(info, false, () =>
        {
            this.StartCoroutine(QueuingShowPurchaseAttendDialog(nStartIdx + 1));
        });
    }

    /// <summary>
    /// Waits until the previous dialog's bundle has unloaded, plus one more frame, so two
    /// attendance dialogs are never loaded at once.
    /// </summary>
    private IEnumerator QueuingShowPurchaseAttendDialog(int nIndex)
    {
        while (Engine.Instance.UIContainer.IsLoaded(UIBundleType.AttendPurchaseDialog))
        {
            yield return null;
        }

        yield return null;
        this.OnShowPurchaseAttendDialog(nIndex);
    }

    public void CreateRebornConfirmDialog()
    {
        Engine.Instance.UIContainer.CreateRebornConfirmDialog(RebornComplete);
    }

    /// <summary>
    /// After a reborn the character icon and info are refreshed and the button is checked again.
    /// The completion dialog then opens, and the level-up notice follows once it closes.
    /// </summary>
    void RebornComplete()
    {
        SetCharacter(Engine.Instance.PCClassID);
        SetRebornButton(true);
        Engine.Instance.UIContainer.CreateRebornComplete(FirstGuardianLevelup);
    }

    void FirstGuardianLevelup()
    {
        Engine.Instance.UIContainer.CreateLevelupNoticeDialog( Engine.Instance.PlayerInfo.Level.RawValue );
    }

    void CreateParty()
    {
    }

    void CreateTreasureChest()
    {
        Engine.Instance.UIContainer.CreateTreasureChestDialog();
    }

    void CloseWebView()
    {
        if (m_webView == null)
        {
            return;
        }
        m_webView.Close();
        m_webView = null;
    }

    IEnumerator onButtonsEnableTrue()
    {
        yield return new WaitForSeconds(0.5f);
        isButtonEnable = true;
    }

    bool m_isPossibleButtonEvent = true;
    /// <summary>
    /// Read by OnButtonClick; only RightMenuVisibleMode, SetButtonEventState and UIVisibleMode
    /// change the backing field.
    /// </summary>
    public override bool IsPossibleButtonEvent
    {
        get { return m_isPossibleButtonEvent; }
    }    
    
    /// <summary>
    /// Refreshes the shown-popup list before requesting, then shows the popups filtered by
    /// m_flatRateSequentialID, with OnPremiumCRMAllShow as the completion.
    /// </summary>
    void OnPremiumPackageButtonClick()
    {
        Engine.Instance.ShopDataManager.IsShowPopupStoreListRefresh();
        this.RequestSequentialShopProductPopupRequestPacket(this.OnPremiumCRMAllShow, m_flatRateSequentialID);
    }

    /// <summary>
    /// Runs at the end of the popup chain. If no popup was shown and the flat-rate product cannot
    /// be bought yet, it reports the days remaining with the same one-day padding as the button
    /// label.
    /// </summary>
    private void OnPremiumCRMAllShow()
    {
        if (m_premiumCRMShowCheck == true)
        {            
            return;
        }

        var product = Engine.Instance.ShopDataManager.GetShopItem(7000001);

        ShopProductStateInfo productState;
        var ret = product.Info.GetShopProductStateInfo(out productState);

        if (ret == true && false == productState.CanBuyProduct())
        {
            var nowDateTime = Util.ConvertUnix2DateTime(Util.GetUnixTimeNow());
            var targetDate = Util.ConvertUnix2DateTime(productState.NextAvailableRemainSec);
            var targetDateTimeSpan = (targetDate - nowDateTime).Add(new TimeSpan(1, 0, 0, 0));

            var targetDay = Util.GetString(targetDateTimeSpan, DateTimeFormatType.Day);
            m_uiContainer.CreateDialog(
                DialogType.OK,
                UIStringDatas.GetString(UIStringDatas.StringData.SystemDialogNotice),
                UIStringDatas.GetString(UIStringDatas.StringData.Confirm),
                UIStringDatas.GetString(UIStringDatas.StringData.FlatRateRemainTimeAlert, new object[] { targetDay }));
        }

        isButtonEnable = true;
    }

    private void CreateGrowthPackageDialog()
    {
        m_uiContainer.CreateGrowthPackageDialog();

        isButtonEnable = true;
    }

    public void CreateGameModeDialog()
    {
        m_uiContainer.CreateGameModeDialog(this.OnCreateShopDialog);
        isButtonEnable = true;
    }

    /// <summary>
    /// Type selects the dialog built after the mission refresh: 1 the mission diary, 2 the quest
    /// book, 3 and 4 the world map. Any other value logs an error and sends nothing. showCurTab is
    /// kept for the diary dialog.
    /// </summary>
    public void GetMissionData(int type, int showCurTab = 0, int currentClearId = -1)
    {
        var packet = new MissionStatusUpdateRequestPacket();
        var boo = new MissionBoomerang(packet);

        m_showCurrentTab = showCurTab;
        if (type == 1)
        {
            this.StartCoroutine(boo.Go(this, CreateMissionDiaryWindow));
        }
        else if(type == 2)
        {
            this.StartCoroutine(boo.Go(this, (p) => { this.CreateQuestBookDialog(p, currentClearId); }));
        }
        else if(type == 3)
        {
            this.StartCoroutine(boo.Go(this, CreateWorldMapDialog));
        }
        else if (type == 4)
        {
            this.StartCoroutine(boo.Go(this, CreateWorldMapDialog));
        }
        else
        {
            UnityEngine.Debug.LogError("Invalid type: " + type);
        }
    }

    /// <summary>
    /// Refreshes missions in MissionManager without opening any dialog.
    /// </summary>
    public void RequestMissionUpdateAndInvalidate()
    {
        var packet = new MissionStatusUpdateRequestPacket();
        var boo = new MissionBoomerang(packet);

        this.StartCoroutine(boo.Go(this, this.OnMissionStatusUpdateConfirmPacket));
    }

    /// <summary>
    /// Does nothing without an effect prefab. The clone's particle depth is set to the next free
    /// NGUI depth under its anchor so it draws above the other widgets there.
    /// </summary>
    private void InstantiateEffect()
    {
        if (m_EliteRaidEffectObj == null)
        {
            return;
        }

        m_EliteRaidEffect = NGUITools.AddChild(m_EliteRaidEffectPos.gameObject, m_EliteRaidEffectObj);
        m_EliteRaidEffect.GetComponent<UIParticleSystem>().depth = NGUITools.CalculateNextDepth(m_EliteRaidEffectPos);
        m_EliteRaidEffect.GetComponent<UIParticleSystem>().UseParticleEnable = true;
    }
    
    /// <summary>
    /// Taps outside the menu collapse the common menu bar, except during the tutorial.
    /// </summary>
    public void OnClickCollider()
    {
        if (m_isPlayingTutorial == true)
        {
            return;
        }
        this.SetCommonMenuBarState(false);
    }

    /// <summary>
    /// Comparing the menu bar to false uses Unity's object truth test, so this also returns when
    /// the bar has been destroyed. The slide sound and animation play only when the bar's state
    /// actually changes.
    /// </summary>
    void SetCommonMenuBarState(bool state)
    {
        ToggleDeactive();
        if (false == m_commonMenuBar)
        {
            return;
        }

        if (m_commonMenuBar.isSlideIn != state)
        {
            AudioController.Play("UI_Slide_Button", Options.SfxVolume, 0f, 0f);
            m_commonMenuBar.Slide(state);
        }
    }

    /// <summary>
    /// Merges the mission data before opening the diary on the stored tab. The dialog gets a
    /// mission-refresh callback and a close callback that refreshes an open inventory.
    /// </summary>
    private void CreateMissionDiaryWindow(MissionStatusUpdateConfirmPacket packet)
    {
        this.OnMissionStatusUpdateConfirmPacket(packet);
        m_uiContainer.CreateMissionDiaryDialog(m_showCurrentTab, villageUI.RequestMissionUpdate, OnCloseMissionDiaryDialog);
        m_showCurrentTab = -1;

        isButtonEnable = true;
    }

    private void OnCloseMissionDiaryDialog()
    {
        var inventroyDialog = Engine.Instance.UIContainer.GetLoadedDialog<InventoryDialog>(UIBundleType.InventoryDialog);
        if (inventroyDialog != null)
        {
            inventroyDialog.Window.RefreshData();
        }
    }

    /// <summary>
    /// Category -1 means the category the world map is showing now.
    /// </summary>
    public void TryShowWorldMapRewardDialog(MapInfoKey worldMapCategory)
    {
        if (worldMapCategory.Category == -1)
        {
            worldMapCategory = WorldMapCategorySelector.NowShowType.MapInfoKey;
        }

        StartCoroutine(CreateWorldMapRewardDialog(worldMapCategory));
    }

    /// <summary>
    /// Opens on the category of the last cleared quest when one was recorded, otherwise on the
    /// category the world map is showing; the recorded value is cleared so it is used only once.
    /// </summary>
    private void CreateQuestBookDialog(MissionStatusUpdateConfirmPacket packet, int currentClearId = -1)
    {
        this.OnMissionStatusUpdateConfirmPacket(packet);

        var showCurrentCategory = WorldMapCategorySelector.NowShowType.MapInfoKey.Category;
        if (m_latestCleardQuestWorldCategoryId != int.MinValue)
        {
            showCurrentCategory = m_latestCleardQuestWorldCategoryId;
            m_latestCleardQuestWorldCategoryId = int.MinValue;
        }

        m_uiContainer.CreateQuestDialog(showCurrentCategory, onDungeonAction, currentClearId);
        m_showCurrentTab = -1;

        isButtonEnable = true;
    }

    /// <summary>
    /// If the world map dialog already exists it only switches to the current category, so the
    /// delegates below are attached once per dialog. A newly created dialog also collapses the menu
    /// bar and starts faded out when the inventory is open.
    /// </summary>
    private void CreateWorldMapDialog(MissionStatusUpdateConfirmPacket packet)
    {
        this.OnMissionStatusUpdateConfirmPacket(packet);

        Engine.Instance.UIContainer.DestroyWorldMapChoiceDialog();

        isButtonEnable = true;

        if (m_worldMapDialog != null)
        {
            m_worldMapDialog.setWorldMapNumber(WorldMapCategorySelector.NowShowType.MapInfoKey.Category);
            return;
        }
        else
        {
            m_worldMapDialog = Engine.Instance.UIContainer.CreateWorldmapDialogSwitchingType();
            m_worldMapDialog.ShowShopDialog += this.OnCreateShopDialog;
            m_worldMapDialog.ShowQuestDialog += this.GetMissionData;
            m_worldMapDialog.ShowStarRewardsDialogDelegate += TryShowWorldMapRewardDialog;
            m_worldMapDialog.OnCreateInventory += showInventoryDialog;
        }

        m_showCurrentTab = -1;

        SetCommonMenuBarState(false);

        if (IsOpenedInventory)
        {
            TweenAlpha.Begin(m_worldMapDialog.gameObject, 0.05f, 0.005f);
        }
    }

    public WorldMapDialog GetWorldMapDialog()
    {
        return m_worldMapDialog;
    }
    
    public void CloseWorldmapDialog()
    {
        if (null != m_worldMapDialog)
            m_worldMapDialog.fadeOutEffect();
    }
        
    public WorldMapDialog GetEliteWorldMapDialog()
    {
        return m_eliteWorldMapDialog;
    }

    public void CloseEliteWorldmapDialog()
    {
        if (null != m_eliteWorldMapDialog)
            m_eliteWorldMapDialog.fadeOutEffect();
    }

    /// <summary>
    /// Called from Start and on every EventUIManager update. While the special-boss event runs, the
    /// time loop is told to stop and the effect stays on. Otherwise the effect is removed and the
    /// time check restarts, or the map IDs are requested first if none are known yet.
    /// </summary>
    public void CheckEliteRaidSpecialBossOpenState()
    {
        var eventTypes = Engine.Instance.EventInfoManager.GetElementByServerEventType(ServerEventType.EliteRaid_SpecialBoss);
        var hasEvent = (eventTypes.Length > 0);
        if (hasEvent)
        {
            Util.DevLog("정예레이드 특정 보스 오픈 이벤트");

            if (m_isNeedCheckEliteRaidBossTime)
            {
                m_isNeedCheckEliteRaidBossTime = false;
            }

            m_EliteRaidEffectSprite.SetActive(true);

            if (m_EliteRaidEffect == null)
            {
                InstantiateEffect();
            }
        }
        else
        {
            if (m_EliteRaidEffect != null)
            {
                GameObject.Destroy(m_EliteRaidEffect);
            }

            m_EliteRaidEffectSprite.SetActive(false);

            if (EliteRaidMapID != MapID.Invalid)
            {
                m_isNeedCheckEliteRaidBossTime = true;
                StartEliteRaidGoTime();
            }
            else
            {
                setDataEliteRaidDungeon();
            }
        }
    }

    private void setDataEliteRaidDungeon()
    {
        var boomerang = new PacketBoomerangForGameServer<CoopEliteBattleMapIDRequestPacket, CoopEliteBattleMapIDConfirmPacket> (
            new CoopEliteBattleMapIDRequestPacket()
            , UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed)
            , UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse)
            , UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));

        this.StartCoroutine(boomerang.Go(this, OnEilteRaidInfoReceived));
    }

    /// <summary>
    /// Ignores failed replies, empty ID arrays and an invalid first ID, leaving EliteRaidMapID
    /// unset so the next update check asks again.
    /// </summary>
    private void OnEilteRaidInfoReceived(CoopEliteBattleMapIDConfirmPacket packet)
    {
        if (packet.IsSuccess)
        {
            if (packet.MapIDs.Length <= 0)
            {
                return;
            }

            if (packet.MapIDs[0] == MapID.Invalid)
            {
                return;
            }

            EliteRaidMapID = packet.MapIDs[0];
            m_eliteRaidMapIDs = packet.MapIDs;
            m_isNeedCheckEliteRaidBossTime = true;

            StartEliteRaidGoTime();
        }
    }

    /// <summary>
    /// Starts onEliteRaidGoTime, stopping the one an earlier call started.
    /// </summary>
    private void StartEliteRaidGoTime()
    {
        if (m_eliteRaidGoTimeCoroutine != null)
        {
            StopCoroutine(m_eliteRaidGoTimeCoroutine);
        }
        m_eliteRaidGoTimeCoroutine = StartCoroutine(onEliteRaidGoTime());
    }

    /// <summary>
    /// Runs once a second while m_isNeedCheckEliteRaidBossTime stays true. While a window is open
    /// the effect and sprite are shown; outside every window they are removed. A second start of
    /// this coroutine stops the earlier one first.
    /// </summary>
    private IEnumerator onEliteRaidGoTime()
    {
        while (m_isNeedCheckEliteRaidBossTime)
        {
            bool chk = onEliteRaidTimeCheck();

            if (chk)
            {
                if (m_EliteRaidEffect != null)
                {
                    GameObject.Destroy(m_EliteRaidEffect);
                }
                m_EliteRaidEffectSprite.SetActive(false);
            }
            else
            {
                if (m_EliteRaidEffect == null)
                {
                    InstantiateEffect();
                }
                m_EliteRaidEffectSprite.SetActive(true);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Returns false as soon as DateTime.Now is inside any window of any known map, with the start
    /// exclusive and the end inclusive, and true when outside all of them. Example: a window whose
    /// strings parse to 12:00 and 13:00 gives false at 12:30 and at 13:00, and true at 12:00.
    /// </summary>
    private bool onEliteRaidTimeCheck()
    {
        var serverNow = DateTime.Now;

        for (var cnt = 0; cnt < m_eliteRaidMapIDs.Length; cnt++)
        {
            var startTime = EliteCoopMatchingTable.GetStartTimesByMapID(m_eliteRaidMapIDs[cnt].m_value);
            var endTime = EliteCoopMatchingTable.GetEndTimesByMapID(m_eliteRaidMapIDs[cnt].m_value);

            var timeCount = EliteCoopMatchingTable.GetTimeCount(m_eliteRaidMapIDs[cnt].m_value);

            for (var loop = 0; loop < timeCount; loop++)
            {
                var startDt = DateTime.Parse(startTime[loop]);
                if (serverNow > startDt)
                {
                    var endDt = DateTime.Parse(endTime[loop]);

                    if (serverNow <= endDt)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Polls the guild battle time once a second for the life of the component and calls SetActive
    /// only when the state changes.
    /// </summary>
    private IEnumerator OnGuildBattlePossibleTime()
    {
        while (true)
        {
            if (Engine.Instance.GuildManager != null)
            {
                var isTime = Engine.Instance.GuildManager.OnGuildBattleTimeCheck();

                if (m_guildBattlePossibleTimeObj.activeSelf != isTime)
                {                    
                    m_guildBattlePossibleTimeObj.SetActive(isTime);
                }            
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Creates at most one reward dialog. Mission data is refreshed first, and any failed request
    /// stops before the dialog is created.
    /// </summary>
    private IEnumerator CreateWorldMapRewardDialog(MapInfoKey worldMapCategory)
    {
        if (m_worldMapRewardDialog != null)
        {
            yield break;
        }

        var packet = new MissionStatusUpdateRequestPacket();
        var boomerang = new PacketBoomerangForGameServer<
            MissionStatusUpdateRequestPacket,
            MissionStatusUpdateConfirmPacket>(packet);
        yield return this.StartCoroutine(boomerang.Go(this, this.OnMissionStatusUpdateConfirmPacket));

        if (boomerang.Result != PacketBoomerangResult.Success)
        {
            yield break;
        }

        m_worldMapRewardDialog = Engine.Instance.UIContainer.CreateWorldMapRewardDialog(worldMapCategory);
    }

    void OnMissionStatusUpdateConfirmPacket(MissionStatusUpdateConfirmPacket packet)
    {
        var updatedMissions = packet.UpdatedMissions;
        Engine.Instance.MissionManager.AppendOrRefreshSyncData(updatedMissions);
    }

    public void ConnectKeepButtonClick()
    {
        if (OnConnectKeepRewardRequest != null) OnConnectKeepRewardRequest();
    }

    /// <summary>
    /// Closes the toggles and the menu bar before opening the shop tab at index, and releases the
    /// tap debounce.
    /// </summary>
    public void OnCreateShopDialog(int index)
    {
        ToggleDeactive();
        SetCommonMenuBarState(false);
        m_uiContainer.CreateShopDialog(index);
        isButtonEnable = true;
    }
    
    /// <summary>
    /// state true means a full-screen dialog is up: the world maps, side sprites, menu bar and chat
    /// hide, and button events lock. false reverses all of this. The menu bar call has no null
    /// guard, so this relies on Start having already created the bar.
    /// </summary>
    public void UIVisibleMode(bool state)
    {
        if (null != m_worldMapDialog)
        {
            var alpha = !state ? 1 : 0;
            var duration = state ? 0.05f : 0;
            TweenAlpha.Begin(m_worldMapDialog.gameObject, duration, alpha);
        }

        if (null != m_eliteWorldMapDialog)
        {
            var alpha = !state ? 1 : 0;
            var duration = state ? 0.05f : 0;
            TweenAlpha.Begin(m_eliteWorldMapDialog.gameObject, duration, alpha);
        }

        m_isPossibleButtonEvent = !state;

        m_hideSpriteLeft.alpha = m_hideSpriteRight.alpha = !state ? 1 : 0;
        m_commonMenuBar.Show(!state);
        Engine.Instance.UIContainer.GetChatDialog.SetVisibleMode(!state);
    }

    public override void SetVisibleUI(bool val)
    {
        this.UIVisibleMode(val);
    }

    void onMouseClicked(GameObject _target)
    {
    }

    /// <summary>
    /// The notice, when shown, is the village ID followed by the incoming-channel text.
    /// </summary>
    public void SetVillageState(int villageId, bool showNotice)
    {
        Engine.Instance.VillageID = villageId;

        m_commonMenuBar.Invalidate();

        if (showNotice == true)
        {
            this.setNoticeLabel(0, Engine.Instance.VillageID + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.InCommingChannel));
        }
    }

    /// <summary>
    /// A loading dialog covers the request. Both success and failure remove it, and only success
    /// opens the auction dialog with the returned auth key.
    /// </summary>
    private void ReqEnterAuction()
    {
        var packet = new EnterAuctionRequestPacket();
        var boomerang = new Boomerang(packet);

        Engine.Instance.UIContainer.CreateLoadingWaitingDialog("Load Action Pages..", true);

        var financeKnight = this.StartCoroutine(boomerang.Go(this, (ack) =>
        {
            Engine.Instance.UIContainer.LoadingWaitingDialogDestroy("Load Auction Complete!");

            Engine.Instance.UIContainer.CreateAuctionDialog(ack.AuthKey);
        },
            onFail: (PacketBoomerangResult result) => {
                Engine.Instance.UIContainer.LoadingWaitingDialogDestroy("Load Auction Failed!");
            }));
    }
    
    /// <summary>
    /// Only "home" banners that pass CheckBanner are passed to the shop banner, in table order.
    /// </summary>
    void SetBanner()
    {        
        var datas = new List<BannerItemInfo>();
        foreach (var info in BannerTable.GetAll().Values)
        {
            if (info.m_type == "home" && info.CheckBanner())
            {
                datas.Add(info);
            }
        }

        m_banner.SetData(datas);
    }

    /// <summary>
    /// The mark shows when any sealed-book entry is in the repeat-complete state. Awake and every
    /// MissionManager update call this.
    /// </summary>
    void SetSealedBookNewMark()
    {
        bool hasRewardableSealedBook = false;
        var mySealedTableInfo = Engine.Instance.MissionManager.GetAllSealedBookTableInfo();
        for (int i = 0; i < mySealedTableInfo.Length; ++i)
        {
            if (mySealedTableInfo[i].State == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
            {
                hasRewardableSealedBook = true;
                break;
            }
        }

        m_sealedBookNewMark.SetActive(hasRewardableSealedBook);
    }

    /// <summary>
    /// Mission data is merged before the sealed book opens, so the dialog reads current states.
    /// </summary>
    void CreateSealedBookDialog()
    {
        var packet = new MissionStatusUpdateRequestPacket();
        var boo = new MissionBoomerang(packet);

        this.StartCoroutine(boo.Go(this, (p) =>
        {
            this.OnMissionStatusUpdateConfirmPacket(p);
            Engine.Instance.UIContainer.CreateSealedBookDialog();
        }));
    }

    public void OnSelectCreature()
    {
        if (m_commonMenuBar != null)
        {
            m_commonMenuBar.Invalidate();
        }
    }

    public void SetCharacter(int classID)
    {
        if (m_villageTypeTopGoodsBar != null)
        {
            m_villageTypeTopGoodsBar.SetCharacterIcon(classID);
            m_villageTypeTopGoodsBar.SetCharacterInfo();
        }
    }

    /// <summary>
    /// Resets hidden button identifiers and reapplies the class icon and reborn state. The tutorial
    /// button hide runs for any TutorialIndex other than -3.
    /// </summary>
    public void CheckUIButtonIdentifierHide()
    {
        UIButtonIdentifierManager.ResetHide();
        SetChallengeButtonIconByClassType();

        if (Engine.Instance.TutorialGuideManager.TutorialIndex != -3)
        {
            Engine.Instance.TutorialGuideManager.StartButtonHide();
        }

        SetRebornButton(true);
    }
}
