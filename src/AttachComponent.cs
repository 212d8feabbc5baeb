/*
 * Acts as one hub that owns the UI's popup dialogs. Inspector-assigned prefab fields pair with
 * runtime fields that hold a single instance of each dialog. Each Create method builds its
 * instance on first use and reuses it afterwards, refreshing its data on every call. Narrative
 * dialogs work differently: a queue of entries plays one dialog at a time, and each dialog's end
 * callback pulls the next entry. The final pull releases the battle-halt and no-damage handles and
 * clears the pause through setGamePause, which leaves network combat alone. Two write-only
 * callback slots let other UI refresh the raid and guild ticket counts through this object.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AttachComponent : MonoBehaviour
{
    #region Waiting Dialog
    /// <summary>
    /// Inspector-assigned prefab templates, one per dialog kind; the methods below instantiate
    /// copies of them and keep those copies in the m_-prefixed fields further down.
    /// </summary>
    [SerializeField]
    Dimmer _dimmer;
    #endregion

    [SerializeField]
    LoadingWaitingDialog _LoadingWaitingDialog;

    [SerializeField]
    NormalDialog _NormalDialog;

    [SerializeField]
    NormalDialog _NormalDialog2;

    [SerializeField]
    NormalDialog _NoticeDialog;

    [SerializeField]
    NormalDialog _GoodsDialog;

    [SerializeField]
    NormalDialog _PurchaseDialog;

    [SerializeField]
    NormalInputDialog _NormalInputDialog;

    /// <summary>
    /// Despite its m_ prefix this is a prefab slot like the underscore fields; its live instance is
    /// kept in m_normalConfirmDialog.
    /// </summary>
    [SerializeField]
    NormalDialog m_normalConfirmDialogPrefab;

    [SerializeField]
    TimerDialog _TimerDialog;

    [SerializeField]
    SelectionDialog _SelectionDialog;

    #region Notice Dialog

    [SerializeField]
    LootingWindow _LootingWindow;

    [SerializeField]
    NoticeWindow _NoticeWindow;

    [SerializeField]
    NoticeWindow _IngameNoticeWindow;

    [SerializeField]
    NoticeWindow _rewardNoticeWindow;

    [SerializeField]
    TreasureChestNoticeWindow _TreasureChestNoticeWindow;

    [SerializeField]
    TreasureChestFullNoticeWindow _TreasureChestFullNoticeWindow;

    [SerializeField]
    LeagueGradeChangeWindow _leagueGradeChangeWindow;
    #endregion

    [SerializeField]
    PVPWaitingDialog _PvpWaitingDialog;

    [SerializeField]
    ItemLevelUpDialog _itemLevelUpDialog;

    [SerializeField]
    MultiPlayDialog _MultiPlayDialog;

    [SerializeField]
    ResultDialog _ResultDialog;

    [SerializeField]
    CommunityMenuDialog _communityMenuDialog;

    [SerializeField]
    EmotionDialog _emotionDialog;

    [SerializeField]
    SkillTreeResetDialog _skillTreeResetDialog;

    [SerializeField]
    NarrativeDialog _narrativeDialog;

    [SerializeField]
    GachaDialog _gachaDialog;

    [SerializeField]
    BetterEquipedItemDialog _betterEquipedItemDialog;

    [SerializeField]
    BetterEquipedItemChangeValueListDialog _betterEquipedItemChangeValueListDialog;

    [SerializeField]
    ItemDisassembleDialog _itemDisassembleDialog;

    /// <summary>
    /// Prefab slots again, despite the m_ prefix; their instances are m_itemGradeSellDialog and
    /// m_itemGradeDisassembleDialog.
    /// </summary>
    [SerializeField]
    ItemGradeSellDialog m_itemGradeSellDialogPrefeb;

    [SerializeField]
    ItemGradeDisassembleDialog m_itemGradeDisassembleDialogPrefeb;

    [SerializeField]
    GetItemDialog _getItemDialog;

    [SerializeField]
    ItemLevelUpSuccessDialog _ItemLevelUpSuccessDialog;

    [SerializeField]
    ItemExpUpDialog _ItemExpUpDialog;

    [SerializeField]
    FriendChoiceDialog _friendChoiceDialog;

    [SerializeField]
    TutorialDialog _tutorialDialog;

    [SerializeField]
    BoolDialog _boolDialog;

    [SerializeField]
    OptionChangeDialog _optionChangeDialog;

    [SerializeField]
    ItemRewardCompleteDialog _itemRewardCompleteDialog;

    [SerializeField]
    ItemRewardCompleteTextureDialog _itemRewardCompleteTextureDialog;

    [SerializeField]
    ItemChangeResultDialog _itemChangeResultDialog;

    [SerializeField]
    TooltipRenderer _tooltipRenderer;

    [SerializeField]
    SkipButtonDialog _skipButtonDialog;

    [SerializeField]
    SkipButtonDialog _cutSceneSkipButtonDialog;

    [SerializeField]
    StorytellingDialog _storyTellingDialog;

    [SerializeField]
    ItemBuyResultDialog _itemBuyResultDialog;

    [SerializeField]
    ItemMultiBuyResultDialog _itemMultiButResultDialog;

    [SerializeField]
    QuestionDialog _questionDialog;

    [SerializeField]
    FriendInviteDialog _friendInviteDialog;

    [SerializeField]
    InviteNoticeDialog _inviteNoticeDialog;

    [SerializeField]
    BlockUserDialog _blockUserDialog;

    [SerializeField]
    StorageItemMoveDialog _storageItemMoveDialog;

    [SerializeField]
    CommonMenuBar _commonMenuBar;

    [SerializeField]
    KnightageCreateDialog _knightageCreateDialog;

    [SerializeField]
    SkillPointBuyDialog _skillPointBuyDialog;

    [SerializeField]
    EventPopUp m_eventPopUpPrefab;

    [SerializeField]
    EventNoticeDialog m_eventNoticePopUpPrefab;

    [SerializeField]
    ItemRewardCompleteDialog _QuestRewardCompleteDialog;

    [SerializeField]
    RewardsListDialog _RewardsListDialog;

    [SerializeField]
    CountEventDialog _countEventDialog;

    [SerializeField]
    ShopMiniDialog _ShopMiniDialog;

    [SerializeField]
    HelpDialog _HelpDialog;

    [SerializeField]
    NewStageDialog _NewStageDialog;

    [SerializeField]
    NormalInputDialog _GuildChangeNotificationDialog;

    [SerializeField]
    FailDialog _FailDialog;

    [SerializeField]
    RankingListDialog _RankingListDialog;

    [SerializeField]
    LevelupNoticeDialog _LevelupNoticeDialog;

    [SerializeField]
    SetInfoDialog _setInfoDialog;

    [SerializeField]
    GrowthPackagePopupDialog _growthPackageDialog;

    [SerializeField]
    CaptionDialog _captionDialog;

    [SerializeField]
    NoticeShopDialog _noticeShopDialog;

    [SerializeField]
    FreeForAllWaiting _freeForAllWaitingDialog;

    [SerializeField]
    BlessSelectDialog _BlessSelectDialog;

    [SerializeField]
    NoticeWindow _blessNoticewindow;

    [SerializeField]
    BlessRewardDialog _BlessRewardDialog;

    [SerializeField]
    BlessNoticeDialog _BlessNoticeDialog; 

    [SerializeField]
    BlessChangeDialog _BlessChangeDialog;


    [SerializeField]
    NormalDialog _noticeSubInfoDialog;

    [SerializeField]
    AOSGameEndDialog _aosGameEndDialog;

    [SerializeField]
    InventoryDialog _inventoryDialog;

    [SerializeField]
    WorldMapDialog _worldMapDialog;

    [SerializeField]
    WorldMapDialog _eliteWorldMapDialog;

    [SerializeField]
    WorldMapRewardDialog _worldMapRewardDialog;

    [SerializeField]
    PassRewardDialog _PassRewardDialog;

    [SerializeField]
    PassTicketNoticeDialog _PassTicketNoticeDialog;

    [SerializeField]
    AutoPlayProgressDialog _autoplayProgressDialog;

    [SerializeField]
    PassTicketBuyDialog _passTicketBuyDialog;

    [SerializeField]
    NormalDialog _restComfirmPopupDialog;

    [SerializeField]
    ExpandInventoryDialog _expandInventoryDialog;

    [SerializeField]
    WorldMapChoiceDialog _worldMapChoiceDialog;

    [SerializeField]
    MakingDialog _MakingDialog;

    [SerializeField]
    MakingMaterialInfoDialog _MakingMaterialInfoDialog;

    [SerializeField]
    MakingLegendItemResultPopup _MakingLegendItemResultPopup;

    [SerializeField]
    MakingResultEffectDialog _makingResultEffectDialog;

    [SerializeField]
    ChatDialog _chatDialog;

    [SerializeField]
    UIWidget m_chatObjContainer;

    [SerializeField]
    NameChangeDialog _nameChangeDialog;

    [SerializeField]
    UserNameChangeDialog _usernameChangeDialog;

    [SerializeField]
    MultipleCRMDialog _multipleCRMDialog;

    [SerializeField]
    OptionInfoDialog _optionInfoDialog;

    [SerializeField]
    MakingTypeSelectDialog _makingTypeSelectDialog;

    [SerializeField]
    GuildBattleInGameDialog _guildBattleInGameDialog;

    [SerializeField]
    TreasureChestDialog _treasureChestDialog;

    [SerializeField]
    TreasureChestRewardDialog _treasureChestRewardDialog;

    [SerializeField]
    TreasureChestOpenPopupDialog _treasureChestOpenPopupDialog;

    [SerializeField]
    GoodsRewardDialog _goodsRewardDialog;

    [SerializeField]
    NormalTwoButtonDialog _normalTwoButtonDialog;

    [SerializeField]
    ItemListDialog _itemListDialog;

    [SerializeField]
    ItemListDialog _itemListVerticalScrollDialog;

    [SerializeField]
    DivisionDeleteNoticeDialog _divisionDeleteNoticeDialog;

    /// <summary>
    /// Header and Space only group and space these slots in the inspector; they do not change
    /// runtime behaviour.
    /// </summary>
    [Header("Exploration")]
    [SerializeField]
    ExplorationChoiceDialog _explorationChoiceDialog;

    [SerializeField]
    ExplorationDialog _explorationDialog;

    [SerializeField]
    ExplorationDifficultChoicePopup _explorationDifficultChoicePopup;

    [SerializeField]
    ExplorationRaidPopupDialog _explorationRaidPopupDialog;

    [SerializeField]
    ExplorationMiniMapDialog _explorationMiniMapDialog;

    [SerializeField]
    ExplorationMapDialog _explorationMapDialog;

    [SerializeField]
    ExplorationRewardDialog _explorationRewardDialog;
    /// <summary>
    /// These three are public, so Unity serializes them without [SerializeField], and any other
    /// class can also read or replace them.
    /// </summary>
    [Space]
    public ItemSelectDialog _ItemSelectDialog;
    public JewelryItemSelectDialog _JewelryItemSelectDialog;

    public SelectOptionDialog _selectOptionDialog;

    [Space]
    [SerializeField]
    AuctionDialog _auctionDialogPrefab;

    [SerializeField]
    RewardImmortalItemDialog _rewardImmortalItemDialog;

    [SerializeField]
    MagicChangeDialog _magicChangeDialog;

    [SerializeField]
    ExistingOptionChagneDialog _existingOptionChagneDialog;

    [SerializeField]
    RespawnDialog _respawnDialog;

    [SerializeField]
    EquipItemTypeSelectDialog _equipItemTypeSelectDialog;

    /// <summary>
    /// Prefab used by Start to build m_bundleLoader when none exists yet.
    /// </summary>
    [Space(20.0f)]
    [SerializeField]
    UIBundleComponent m_bundleLoaderPrefab;


    /// <summary>
    /// Runtime instances start null and are filled lazily. Unity's overloaded == treats a destroyed
    /// component as null, so a dialog destroyed elsewhere is rebuilt from its prefab on the next
    /// Create call.
    /// </summary>
    Dimmer m_dimmer;

	/// <summary>
	/// The single waiting dialog driven by CreateLoadingWaitingDialog, ChangeWaitingDialogMessage
	/// and LoadingWaitingDialogDestroy; IsShowingWaitingDialog reports whether it exists.
	/// </summary>
	LoadingWaitingDialog m_loadingWaitingDialog;

	LoadingWaitingDialog m_objectloadingWaitingDialog;

    LoadingWaitingDialog m_loadingWaitingDialogForPurchaseIAP;

    LoadingWaitingDialog m_loadingWaitingDialogForRecoverIAP;

    PVPWaitingDialog m_pvpWaitingDialog;

    #region Notice

    LootingWindow m_LootingWindow;
    NoticeWindow m_NoticeWindow;
    NoticeWindow m_IngameNoticeWindow;
    NoticeWindow m_IngameNoticeWindowBottom;
    NoticeWindow m_rewardNoticeWindow;
    TreasureChestNoticeWindow m_treasureChestNoticeWindow;
    TreasureChestFullNoticeWindow m_treasureChestFullNoticeWindow;

    #endregion



    ItemLevelUpDialog m_itemLevelUpDialog;

    MultiPlayDialog m_multiPlayDialog;

    FreeForAllWaiting m_freeForAllWaiting;

    ResultDialog m_resultDialog;

    CommunityMenuDialog m_communityMenuDialog;

    EmotionDialog m_emotionDialog;

    SkillTreeResetDialog m_skillTreeResetDialog;

    GachaDialog m_gachaDialog;

    ItemDisassembleDialog m_itemDisassembleDialog;

    ItemGradeSellDialog m_itemGradeSellDialog;

    ItemGradeDisassembleDialog m_itemGradeDisassembleDialog;

    GetItemDialog m_getItemDialog;

    AttendDialog m_attendDialog;

    ItemLevelUpSuccessDialog m_itemLevelUpSuccessDialog;

    ItemExpUpDialog m_itemExpUpDialog;

    FriendChoiceDialog m_friendChoiceDialog;

    TutorialDialog m_tutorialDialog;

    BoolDialog m_boolDialog;

    OptionChangeDialog m_optionChangeDialog;

    ItemRewardCompleteDialog m_itemRewardCompleteDialog;

    ItemRewardCompleteTextureDialog m_itemRewardCompleteTextureDialog;

    ItemChangeResultDialog m_itemChangeResultDialog;

    TooltipRenderer m_tooltipRenderer;

    SkipButtonDialog m_skipButtonDialog;

    StorytellingDialog m_storyTellingDialog;

    ItemBuyResultDialog m_itemBuyResultDialog;

    ItemMultiBuyResultDialog m_itemMultiButResultDialog;

    QuestionDialog m_questionDialog;

    FriendInviteDialog m_friendInviteDialog;

    InviteNoticeDialog m_inviteNoticeDialog;

    BlockUserDialog m_blockUserDialog;

    StorageItemMoveDialog m_storageItemMoveDialog;

    CommonMenuBar m_commonMenuBar;

    KnightageCreateDialog m_knightageCreateDialog;

    SkillPointBuyDialog m_skillPointBuyDialog;

    EventPopUp m_eventPopUp;

    EventNoticeDialog m_eventNoticePopUp;

    ItemRewardCompleteDialog m_QuestRewardCompleteDialog;

    RewardsListDialog m_RewardsListDialog;

    CountEventDialog m_countEventDialog;

    ShopMiniDialog m_shopMiniDialog;

    HelpDialog m_helpDialog;

    NewStageDialog m_newStageDialog;

    NormalInputDialog m_guildChangeNotificationDialog;

    FailDialog m_failDialog;

    RankingListDialog m_rankingListDialog;

    LevelupNoticeDialog m_levelupNoticeDialog;

    SetInfoDialog m_setInfoDialog;

    GrowthPackagePopupDialog m_growthPackageDialog;

    CaptionDialog m_captionDialog;

    NoticeShopDialog m_noticeShopDialog;

    KingdomStoneGuidPopUpDialog m_kingdomStoneGuidPopupDialog;

    BlessSelectDialog m_blessSelectDialog;

    GuildRewardsInfoDialog m_guildRewardsInfoDialog;

    GuildContributeRewardDialog m_guildContributeRewardInfoDialog;

    NoticeWindow m_blessNoticeWindow;

    BlessRewardDialog m_blessRewardDialog;

    BlessNoticeDialog m_blessNoticeDialog;

    BlessChangeDialog m_blessChangeDialog;

    InventoryDialog m_inventoryDialog;

    WorldMapDialog m_worldMapDialog;

    WorldMapDialog m_eliteWorldMapDialog;

    WorldMapRewardDialog m_worldMapRewardDialog;

    PassRewardDialog m_passRewardDialog;

    PassTicketNoticeDialog m_passTicketNoticeDialog;

    AutoPlayProgressDialog m_autoplayProgressDialog;

    PassTicketBuyDialog m_passTicketBuyDialog;

    ExpandInventoryDialog m_expandInventoryDialog;

    WorldMapChoiceDialog m_worldMapChoiceDialog;


    MakingDialog m_makingDialog;

    MakingMaterialInfoDialog m_makingMaterialInfoDialog;

    MakingLegendItemResultPopup m_makingLegendItemResultPopup;

    MakingResultEffectDialog m_makingResultEffectDialog;

    ChatDialog m_chatDialog;

    NameChangeDialog m_nameChangeDialog;

    UserNameChangeDialog m_usernameChangeDialog;

    MultipleCRMDialog m_multipleCRMDialog;

    ItemSelectDialog m_itemSelectDialog;

    JewelryItemSelectDialog m_jewelryItemSelectDialog;

    SelectOptionDialog m_selectOptionDialog;

    GuildFlagDialog m_guildFlagDialog;

    MakingTypeSelectDialog m_makingTypeSelectDialog;

    GuildBattleInGameDialog m_guildBattleInGameDialog;

    AuctionDialog m_auctionDialog;	

    TreasureChestDialog m_treasureChestDialog;

    TreasureChestRewardDialog m_treasureChestRewardDialog;

    TreasureChestOpenPopupDialog m_treasureChestOpenPopupDialog;

	GoodsRewardDialog  m_goodsRewardDialog;

    NormalTwoButtonDialog m_normalTwoButtonDialog;

    NormalDialog m_normalConfirmDialog;

    ItemListDialog m_itemListDialog;

    ItemListDialog m_itemListVerticalScrollDialog;

    DivisionDeleteNoticeDialog m_divisionDeleteNoticeDialog;

    #region Exploration
    ExplorationChoiceDialog m_explorationChoiceDialog;

    ExplorationDialog m_explorationDialog;

    ExplorationDifficultChoicePopup m_explorationDifficultChoicePopup;

    ExplorationRaidPopupDialog m_explorationRaidPopupDialog;

    ExplorationMiniMapDialog m_explorationMiniMapDialog;

    ExplorationMapDialog m_explorationMapDialog;

    ExplorationRewardDialog m_explorationRewardDialog;
    #endregion

    RewardImmortalItemDialog m_rewardImmortalItemDialog;

    MagicChangeDialog m_magicChagneDialog;    

    ExistingOptionChagneDialog m_existingOptionChangeDialog;

    RespawnDialog m_respawnDialog;

    EquipItemTypeSelectDialog m_equipItemTypeSelectDialog;

    UIBundleComponent m_bundleLoader;
    /// <summary>
    /// Single-slot callbacks: assigning through the matching property replaces the previous
    /// delegate rather than adding to it, so only the latest subscriber is notified.
    /// </summary>
    System.Action m_cbUpdateUIRaidTicketCount;
    System.Action m_cbUpdateUIGuildTicketCount;

    /// <summary>
    /// Held while a narrative chain plays. The chain-creating createNarrativeDialog sets them, and
    /// DequeueNextNarrativeDialog unlocks and clears them once the queue runs dry.
    /// </summary>
    Handle m_haltBattleHandle;
    Handle m_noDamageHandle; 

    public System.Action UpdateUIRaidTicketCount
    {
        set { m_cbUpdateUIRaidTicketCount = value;}
    }

    /// <summary>
    /// Does nothing when no callback has been assigned, so callers need not check first.
    /// </summary>
    public void updateUIRaidTicketCount()
    {
        if (m_cbUpdateUIRaidTicketCount != null)
            m_cbUpdateUIRaidTicketCount();
    }

    public System.Action UpdateUIGuildTicketCount
    {
        set { m_cbUpdateUIGuildTicketCount = value; }
    }

    public void updateUIGuildTicketCount()
    {
        if (m_cbUpdateUIGuildTicketCount != null)
            m_cbUpdateUIGuildTicketCount();
    }
    /// <summary>
    /// True while the field holds a live dialog. Unity's == turns this false once that dialog's
    /// object is destroyed, even though nothing here assigns null.
    /// </summary>
    public bool IsShowingWaitingDialog
    {
        get { return m_loadingWaitingDialog != null; }
    }

    /// <summary>
    /// Stays null until the first BlockScreen call creates the dimmer.
    /// </summary>
    public Dimmer GetDimmer
    {
        get { return m_dimmer; }
    }

    public ChatDialog GetChatDialog
    {
        get { return m_chatDialog; }
    }

    public CommonMenuBar GetCommonMenuBar
    {
        get { return m_commonMenuBar; }
    }

    public GameObject ChatObjContainer
    {
        // Requires the serialized container to be assigned in the inspector; an empty slot makes
        // this access throw.
        get { return m_chatObjContainer.gameObject; }
    }

    #region Narrative Contents
    /// <summary>
    /// Voice source carried by each NarrativeContents entry in narrativeVoiceSource.
    /// </summary>
    public enum NarrativeVoiceSource
    {
        Story,
        Talking,
        Tutorial
    }

    public partial class NarrativeContents
    {
        public NarrativeVoiceSource narrativeVoiceSource;
        public int tag;
        public List<string> contents;
        public System.Action onContentChange;

        public Dictionary<object, object> Variables;

        /// <summary>
        /// Stores the list and the dictionary by reference, so changes the caller makes after
        /// construction are visible when this entry's dialog is later built.
        /// </summary>
        public NarrativeContents(NarrativeVoiceSource narrativeVoiceSource, int tag, List<string> contents, System.Action onEnd, System.Action onContentChange, Dictionary<object, object> variables)
        {
            this.narrativeVoiceSource = narrativeVoiceSource;
            this.tag = tag;
            this.contents = contents;
            this.onEnd = onEnd;
            this.onContentChange = onContentChange;
            Variables = variables;
        }
    }

    /// <summary>
    /// First-in, first-out list of entries still to play. The head is removed just before its
    /// dialog is built, so Count is the number of entries not yet shown.
    /// </summary>
    readonly Queue<NarrativeContents> m_narrativeContentsChaining = new Queue<NarrativeContents>();
    #endregion

    NarrativeDialog m_narrativeDialog;

    Webview m_webView;

    string m_withrawalURL = "https://cdn.example/legal/withdrawal/index.html";

    void Awake()
    {
    }

    /// <summary>
    /// Builds the bundle loader once under this object, centred at unit scale. With no prefab
    /// assigned it returns early and m_bundleLoader stays null.
    /// </summary>
    void Start()
    {
        if (m_bundleLoader == null)
        {
            if (m_bundleLoaderPrefab == null)
            {
                return;
            }
            m_bundleLoader = UIBundleComponent.Instantiate(m_bundleLoaderPrefab);
            m_bundleLoader.transform.parent = transform;
            m_bundleLoader.transform.localScale = Vector3.one;
            m_bundleLoader.transform.localPosition = Vector3.zero;
        }
    }

    #region BlockScreen
    /// <summary>
    /// The dimmer is created as a child of this object's parent, not of this object. So this
    /// component needs a parent, and _dimmer must be assigned before the first call. Every call
    /// forwards its arguments unchanged to Dimmer.BlockScreen.
    /// </summary>
    public void BlockScreen(bool dim, float delaySec_ = 0.0f, float? durationSec = null, Action onDimmed = null, Action onCleared = null)
    {
		if( m_dimmer == null )
		{
			m_dimmer = NGUITools.AddChild( transform.parent.gameObject , _dimmer.gameObject ).GetComponent<Dimmer>();
		}
		m_dimmer.BlockScreen ( dim , delaySec_ , durationSec , onDimmed , onCleared );
    }

    /// <summary>
    /// BlockScreen()을 통해 dim이 true이면서 durationSec가 null인 상태에서 BlockScreen이 호출된 경우
    /// 표시중인 Dimmer 객체를 비활성 상태로 전환.
    /// </summary>
    public void DisableDimmer()
    {
        if (m_dimmer != null)
        {
            // Only deactivates the object; m_dimmer keeps its reference, so the next BlockScreen
            // reuses this instance instead of creating another.
            m_dimmer.gameObject.SetActive(false);
        }
    }

    #endregion

    #region NarrativeContents
    /// <summary>
    /// Builds a fresh dialog for every entry instead of reusing one, and stores it in
    /// m_narrativeDialog. contents.onEnd is passed separately from the chain callback, so per-entry
    /// end handlers run alongside chaining.
    /// </summary>
    void createNarrativeDialog(NarrativeContents contents)
    {
        var narrative = NarrativeDialog.Instantiate(_narrativeDialog);
        m_narrativeDialog = narrative;
        narrative.transform.parent = gameObject.transform;
        narrative.transform.localScale = Vector3.one;
        // m_narrativeDialog is overwritten for every entry, so ForceCloseNarativeDialog can only
        // reach the most recently built dialog.
        narrative.setData(contents, contents.onEnd, DequeueNextNarrativeDialog);
    }

    /// <summary>
    /// Does nothing unless m_narrativeDialog is set. That field is assigned by
    /// createNarrativeDialog for each entry. Clearing the queue means any later dequeue goes
    /// straight to the cleanup branch, which unlocks the handles and unpauses.
    /// </summary>
    public void ForceCloseNarativeDialog()
    {
        if (m_narrativeDialog == null)
        {
            return;
        }

        m_narrativeContentsChaining.Clear();
        m_narrativeDialog.Destroy ();
        m_narrativeDialog = null;
    }

    /// <summary>
    /// Replaces any chain already queued and stores both battle handles, so a second call drops the
    /// earlier chain's unplayed entries and releases its handles before storing the new ones. The
    /// new handles are released when the queue later runs empty in DequeueNextNarrativeDialog.
    /// </summary>
    public void createNarrativeDialog(IEnumerable<NarrativeContents> narrativeContentsChaining, bool pause, Handle haltBattleHandle, Handle noDamageHandle)
    {
        // Unlocks the previous chain's handle only when a different one arrives; passing the same
        // handle again keeps it held. Example: a chain started with halt A, then a call with halt
        // B, unlocks A and stores B; a second call with A again leaves A locked.
        if (m_haltBattleHandle != null && m_haltBattleHandle != haltBattleHandle)
        {
            Assets.Script.Engine.Engine.Instance.BattleHalt.UnlockHalt(m_haltBattleHandle);
        }

        if (m_noDamageHandle != null && m_noDamageHandle != noDamageHandle)
        {
            Assets.Script.Engine.Engine.Instance.NoDamage.UnlockHalt(m_noDamageHandle);
        }

        m_haltBattleHandle = haltBattleHandle;
        m_noDamageHandle = noDamageHandle; 

        // foreach throws on a null sequence, and by then the handles above have already been
        // replaced.
        m_narrativeContentsChaining.Clear();
        foreach (var it in narrativeContentsChaining)
        {
            m_narrativeContentsChaining.Enqueue(it);
        }

        // An empty sequence shows nothing and leaves the pause flag as it was.
        if (m_narrativeContentsChaining.Count == 0)
        {
            return;
        }

        // Pause is requested only when asked. The end of every chain still calls
        // setGamePause(false), whatever was passed here.
        if (pause)
        {
            setGamePause(true);
        }
            


        // Shows the first entry now; each dialog's end callback calls DequeueNextNarrativeDialog
        // for the rest.
        DequeueNextNarrativeDialog();
    }

    /// <summary>
    /// Example with three entries: the chain call dequeues the first, leaving two. The first and
    /// second dialogs' callbacks dequeue the other two, leaving zero. The third dialog's callback
    /// then lands in the empty branch, which unlocks the handles, nulls them and unpauses.
    /// </summary>
    void DequeueNextNarrativeDialog()
    {
        if (m_narrativeContentsChaining.Count == 0)
        {
            if( m_haltBattleHandle != null )
            {
                Assets.Script.Engine.Engine.Instance.BattleHalt.UnlockHalt(m_haltBattleHandle);
            }

            if( m_noDamageHandle != null )
            {
                Assets.Script.Engine.Engine.Instance.NoDamage.UnlockHalt(m_noDamageHandle);
            }

            // Nulled so the next chain-creating call finds nothing to unlock and does not release
            // these handles twice.
            m_haltBattleHandle = null;
            m_noDamageHandle = null; 

            setGamePause(false);
            return;
        }

        var it = m_narrativeContentsChaining.Dequeue();
        createNarrativeDialog(it);
    }

	public void UpdateCharacterInfoDialog()
	{
		// Refreshes friend status only when the lookup yields a loaded dialog; otherwise nothing
		// happens.
		CharacterInfoDialog characterInfoDialog = GetLoadedDialog<CharacterInfoDialog>(UIBundleType.CharacterInfoDialog);
		if (characterInfoDialog != null)
		{
			characterInfoDialog.UpdateFriendStatus();
		}
	}
    #endregion

    void setGamePause(bool pause)
    {
        // In network combat the shared pause flag is never touched, so narrative chains there
        // neither pause nor unpause the engine.
        if (CombatTypeHelper.IsNetworkPlay(Engine.Instance.CombatType))
        {
            return;
        }

        Engine.Instance.IsPaused = pause;
    }

	public SkillTreeResetDialog createSkillTreeResetDialog(Action selectAction0, Action selectAction1)
	{
		if (m_skillTreeResetDialog == null) 
		{
			// Created with NGUITools.AddChild under this object. Later calls reuse it, and SetData
			// replaces both selection callbacks each time.
			m_skillTreeResetDialog = NGUITools.AddChild( this.gameObject , _skillTreeResetDialog.gameObject ).GetComponent<SkillTreeResetDialog>();
		}
		m_skillTreeResetDialog.SetData(selectAction0, selectAction1);
		return m_skillTreeResetDialog;
	}

	public TreasureChestDialog CreateTreasureChestDialog()
	{
		if (m_treasureChestDialog == null)
		{
			// Built once and returned without any data set; the caller fills it.
			m_treasureChestDialog = TreasureChestDialog.Instantiate( _treasureChestDialog );
			m_treasureChestDialog.transform.parent		= this.gameObject.transform;
			m_treasureChestDialog.transform.localScale	= Vector3.one;
		}
		return m_treasureChestDialog;
	}
	
	public CommunityMenuDialog CreateCommunityMenuButton(CreatureInfo creatureInfo , UserID userID, int xPosition, int yPosition, E_COMMUNITYMENU[] dataArguments, int blockArgument, Action<CreatureInfo, ClassID, UserID, int> eventReceiver, bool isModal = false )
	{
		if (m_communityMenuDialog == null)
        {
            // One menu instance serves every request. setData rebinds it on each call, so a second
            // call overrides the first call's target, position and receiver.
            m_communityMenuDialog = CommunityMenuDialog.Instantiate(_communityMenuDialog);
            m_communityMenuDialog.transform.parent = this.gameObject.transform;
            m_communityMenuDialog.transform.localScale = Vector3.one;
        }
        m_communityMenuDialog.setData(creatureInfo, userID, xPosition, yPosition , dataArguments , blockArgument , eventReceiver);
		return m_communityMenuDialog;
	}

	public void CreateEmotionDialog(int xPos , int yPos)
	{
		if (m_emotionDialog == null)
        {
            m_emotionDialog = EmotionDialog.Instantiate (_emotionDialog);
            m_emotionDialog.transform.parent = this.gameObject.transform;
            m_emotionDialog.transform.localScale = Vector3.one;
			// Centred only on first creation; later calls just pass the new coordinates to
			// SetData.
			m_emotionDialog.transform.localPosition = Vector3.zero;
        }
		m_emotionDialog.SetData(xPos , yPos);
	}

	public void CreateLoadingWaitingDialog( string _value, bool animation = true)
	{
		// Only one waiting dialog exists at a time; a call while it exists just rewrites its
		// message.
		if (m_loadingWaitingDialog == null)
        {
            m_loadingWaitingDialog = LoadingWaitingDialog.Instantiate(_LoadingWaitingDialog );
            m_loadingWaitingDialog.transform.parent = this.transform;
            m_loadingWaitingDialog.transform.localScale = Vector3.one;
        }
		// animation picks setData(_value, false) over setDataWithoutAnimation;
		// ChangeWaitingDialogMessage always takes the no-animation path.
		if (animation)
		{
			m_loadingWaitingDialog.setData(_value, false);
		}
		else
		{
			m_loadingWaitingDialog.setDataWithoutAnimation(_value);
		}
	}

    // 대화 메세지 변경
    public void ChangeWaitingDialogMessage(string value)
    {
        // A no-op when no waiting dialog exists, so this never creates one.
        if (m_loadingWaitingDialog == null)
        {
            return;
        }
        m_loadingWaitingDialog.setDataWithoutAnimation(value);
    }

	public void LoadingWaitingDialogDestroy(string _value)
	{
		if (m_loadingWaitingDialog == null)
		{
			return;
		}

		// The final message is set first, so it is what shows while the dialog fades.
		m_loadingWaitingDialog.setData(_value, false);

		// Example: null or an empty string kills the dialog at once through TryKill, while "Done"
		// is shown and then faded through fadeOutEffect(3.0f).
		if (string.IsNullOrEmpty(_value))
		{
			m_loadingWaitingDialog.TryKill();
		}
		else
		{
			m_loadingWaitingDialog.fadeOutEffect(3.0f);
		}
	}
}
