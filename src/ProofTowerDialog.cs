/*
 * Shows a tower of numbered floors in one dialog: the player picks a floor, sees its ticket cost,
 * rewards, recommended stats and companion buff, and then starts a single fight or an automatic
 * repeat. Floor indexes and map IDs are linked by a fixed offset: the start map ID from
 * LocalFormulaTable plus the floor index gives the map ID, and the reverse subtraction gives the
 * floor index. SetData must be called before any button is used, because it sets the shared state:
 * m_nlastClearStage, m_nSelectedStage and the mapInfo field. OnButtonClick and OnSelectedFloor
 * later read and change that state. Every start path checks tickets, blocks the screen and ends in
 * OnStartGame, which raises OnStartActionEvent with the chosen map and the bless flags.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProofTowerDialog : DialogComponent
{
    #region Inspector

    /// <summary>
    /// Declared but not read here; OnCountDown writes its five-second limit as a literal.
    /// </summary>
    private const float MAX_COUNTDOWN_TIME = 5f;

    [SerializeField]
    [Header("Common")]
    private UILabel                     m_titleLabel;
    [SerializeField]
    private TopGoodsBar                 m_topGoodsBarPrefab;
    [SerializeField]
    private UITextureLoaderFromAssetBundle m_backGroundTexture;
    [SerializeField]
    private CountDownComponent          m_countDownPrefab;
    #region My Character Information
    [SerializeField]
    [Header("My Character Information")]
    private UILabel                     m_buffTitleLabel;                                               //버프 이름 라벨
    [SerializeField]
    private UILabel                     m_buffLabel;                                                    //버프 이름 라벨
    [SerializeField]
    private UILabel                     m_buffValueLabel;                                               //버프 가치 라벨
    [SerializeField]
    private UIButton                    m_changeMemberButton;                                           //동행인 교체
    [SerializeField]
    private UILabel                     m_changeMemberButtonLabel;                                      //동행인 교체 라벨
    [SerializeField]
    private UIButton                    m_selectMemberButton;                                           //동행인 선택
    [SerializeField]
    private UILabel                     m_selectMemberButtonLabel;                                      //동행인 선택 라벨
    /// <summary>
    /// Index 0 shows the main character and index 1 the companion; SetData fills slot 0 and
    /// UpdateSubCharInfo fills slot 1.
    /// </summary>
    [SerializeField]
    private ProofTowerCharacterInfo[]   m_characterInfos;                                               //캐릭터 정보들                         

    [SerializeField]
    private GameObject[]                m_subClassStates;                                               //동행인 배틀태그 상태별 오브젝트( 미선택, 선택 )

    /// <summary>
    /// Holds four bless toggles, indexed 0 to 3. OnButtonClick, InvalidateAutoPlay and OnStartGame
    /// all read or write exactly those four indexes.
    /// </summary>
    [SerializeField]
    private StageBlessSelector          m_stageBlessSelector;

    #endregion

    #region Buttons
    [SerializeField]
    [Header("Buttons")]
    private UIButton   m_helpButton;                                                                    //도움말 버튼
    [SerializeField]
    private UIButton   m_sequentialCombatButton;                                                        //연쇄 전투 버튼
    [SerializeField]
    private UILabel    m_sequentialCombatButtonLabel;                                                   //연쇄 전투 라벨
    [SerializeField]
    private UIButton   m_combatButton;                                                                  //입장 버튼
    [SerializeField]
    private UILabel    m_combatButtonLabel;                                                             //입장 라벨
    [SerializeField]
    private UILabel    m_spendTicketCountLabel;                                                         //입장 시 필요한 티켓 수
    #endregion

    #region Effects
    [SerializeField]
    [Header("Effects")]
    private UILabel m_spendTicketEffectLabel;                                                           //필요 티켓 갯수 연출 라벨
    [SerializeField]
    private GameObject m_spendTicketEffect;                                                             //클릭 시 입장권 사용 연출
    [SerializeField]
    private GameObject m_confirmBtnEffect;                                                              //전투 입장 가능 시 활성화
    #endregion

    #region Achievement Information
    [SerializeField]
    [Header("Achievement Information")]
    private UILabel                     m_achievementLabel;                                             //달성도 텍스트
    [SerializeField]
    private UILabel                     m_resetTimeInformationLabel;                                    //재설정 시간
    #endregion

    #region Floor Information
    [SerializeField]
    [Header("Floor Information")]
    private float                       m_rendererHeight;                                               //층 간의 거리
    [SerializeField]
    private ProofTowerRenderer          m_rendererPrefab;                                               //층 오브젝트
    [SerializeField]
    private UIScrollView                m_scrollView;                                                   //층의 스크롤 표시 뷰
    [SerializeField]
    private UIProgressBar               m_scrollController;                                             //스크롤 컨트롤러( 슬라이더 )
    #endregion

    #endregion

    //========================================================

    #region Public SerializeField
    
    //층 정보
    public UILabel                      m_labelFloor;
    //층 완료 보상
    public InventoryEquipSlot		    m_rewardSlot;
	public UIGrid 			            m_rewardGrid;
    /// <summary>
    /// scrollViewpositionReset falls back to this panel when m_scrollView is unset. ToolTipCreater
    /// also uses the panel's depth to draw tooltips above the list.
    /// </summary>
    public UIPanel                      _ScrollViewPanel;
    public UILabel                      m_titleProofRank;
    public UILabel                      m_titleRewardInfo;

    //추천 공격력, 방어력
    public UILabel                      m_recommendOffenceTitleLabel;
    public UILabel                      m_recommendDefenseTitleLabel;
    public UILabel                      m_recommendOffenceDataLabel;
    public UILabel                      m_recommendDefenseDataLabel;

    //현재 공격력, 방어력
    public UILabel                      m_playerOffenceTitleLabel;
    public UILabel                      m_playerDefenseTitleLabel;
    public UILabel                      m_playerOffenceDataLabel;
    public UILabel                      m_playerDefenseDataLabel;

    #endregion

    #region Local Variable

    private TopGoodsBar                 m_topGoodsBar;
    /// <summary>
    /// Map ID of the last cleared floor, or -1 when none is cleared. It is a map ID, not a floor
    /// index, so readers convert it with GetFloorIndex.
    /// </summary>
    private int                         m_nlastClearStage;                                          //마지막 클리어 내역
    /// <summary>
    /// Zero-based floor index, not a map ID. It is used to index m_rendererList and to build the
    /// map ID through GetStageMapID.
    /// </summary>
    private int                         m_nSelectedStage;                                           //현재 선택된 스테이지
    private CombatTicketType            m_ticketType;                                               //입장권 종류
    private AutoPlayProgressDialog      m_autoPlayProgressDialog;                                   //자동진행 다이얼로그
    /// <summary>
    /// Map row of the selected floor, set by InvalidateMapData. CheckTicket and
    /// CheckCombatTicketType read its SpendTicket, so they need InvalidateMapData to have run
    /// first.
    /// </summary>
    private MapTable.MapInfo            mapInfo;                                                    //맵 정보
    private TooltipRenderer             m_toolTip;                                                  //툴팁
    /// <summary>
    /// Reward slots currently under m_rewardGrid. DestroyRenderer disposes every entry and empties
    /// the list before a new reward set is built.
    /// </summary>
    private List<InventoryEquipSlot>    listRenderers           = new List<InventoryEquipSlot>();   //완료보상 오브젝트 관리용
    /// <summary>
    /// Floor renderers in floor order, so a floor index maps straight to its renderer in
    /// OnSelectedFloor.
    /// </summary>
    private List<ProofTowerRenderer>    m_rendererList          = new List<ProofTowerRenderer>();   //층 오브젝트 관리용

    #endregion

    /// <summary>
    /// Raised by OnStartGame with the four bless flags, the selected floor's map ID, the normal
    /// ticket type and -1. If nothing is assigned, starting a fight does nothing.
    /// </summary>
    public CreateRoomDialog.StartAction     OnStartActionEvent { get; set; }                        //자동진행 시작 이벤트

    /// <summary>
    /// Only fills fixed localized label texts and the background texture name; data-dependent
    /// labels wait for SetData.
    /// </summary>
    protected override void Awake()
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerInfo);
        m_buffTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerTitle); 
        m_changeMemberButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterChangeBtn);
        m_selectMemberButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SubCharacterSelect);
        m_sequentialCombatButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerAutoPlay);
        m_combatButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Join);
        m_resetTimeInformationLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerResetDate);

        m_backGroundTexture.SetTextureName("ProofTowerBack");
    }

    private void Start()
    {
        // Runs after Awake, so the prefab-based top bar is built once the dialog's own labels are
        // set.
        InitTopGoodsBar();
        InitRenderers();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Disposes the last tooltip opened by ToolTipCreater so it does not outlive the hidden
        // dialog.
        if (m_toolTip != null)
            m_toolTip.DisposeDialog();
    }

    private void InitTopGoodsBar()
    {
        // Builds the bar only once, parents it under this dialog, and resets its scale and
        // position so it sits at the dialog's origin.
        if (m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate(m_topGoodsBarPrefab);
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            m_topGoodsBar.transform.localPosition = Vector3.zero;
        }
        m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTower), OnExit, OnOpenShopDialog, null, TopGoodsBarType.NormalType);
        // Each call adds one more handler, so the bar's ticket changes re-run
        // CheckCombatTicketType once per subscription.
        m_topGoodsBar.TicketCountChange += OnChangeTicketCount;
    }

    private void OnChangeTicketCount(int ticketCount)
    {
        Util.DevLog("입장권 카운트 바뀜");
        CheckCombatTicketType();
    }

    private void CheckCombatTicketType()
    {
        int oldTicketCount = Engine.Instance.TicketManager.GetTicketCount(TicketType.PVE);
        // The confirm effect shows only when the PVE ticket count covers the selected floor's
        // SpendTicket and the combat button is enabled. With 3 tickets and a cost of 2 on an
        // enabled floor it is on; with 1 ticket it is off.
        m_confirmBtnEffect.gameObject.SetActive(oldTicketCount >= mapInfo.SpendTicket && m_combatButton.isEnabled);
    }

    private void InitRenderers()
    {
    }

    /// <summary>
    /// Single click handler for every button. It compares the clicked GameObject with each button's
    /// GameObject and runs the first branch that matches.
    /// </summary>
    public void OnButtonClick(GameObject button)
    {
        if (((Component)m_sequentialCombatButton).gameObject == button)
        {
            if (CheckTicket() == false)
                return;

            // Copies the four current bless toggles into the engine-wide backup array. On a repeat
            // run InvalidateAutoPlay restores the toggles from this array, and InvalidateMapData
            // passes it to the selector.
            for (int i = 0; i < 4; i++)
            {
                Engine.Instance.ProofTowerBackupedStageBlessEnableArray[i] = m_stageBlessSelector.IsSelected(i);
            }

            string noticeString = UIStringDatas.GetStringData(UIStringDatas.StringData.System);
            string confirmString = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
            string message = UIStringDatas.GetStringData(UIStringDatas.StringData.LinkedAutoPlayPossibleCount);

            Engine.Instance.UIContainer.CreateDialog(DialogComponent.DialogType.Type_NO,
                                                     noticeString,
                                                     confirmString, 
                                                     message, 
                                                      ()=> 
                                                      {
                                                         // Auto mode is set only when the confirmation is
                                                         // accepted. InvalidateAutoPlay sees this non-None
                                                         // mode when the dialog is set up again and starts
                                                         // the countdown.
                                                         Engine.Instance.AutoGameMode = AutoGameMode.RepeatCurrentLevel;
                                                         Engine.Instance.UIContainer.BlockScreen(false, 0.8f, null, OnStartGame);
                                                         m_spendTicketEffect.SetActive(true);
                                                      }, null, 0, true );
        }
        else if (((Component)m_combatButton).gameObject == button)
        {
            if (CheckTicket() == false)
                return;

            // Blocks input during a 0.8 second screen transition and calls OnStartGame at its end;
            // the ticket effect plays at the same time.
            Engine.Instance.UIContainer.BlockScreen(false, 0.8f, null, OnStartGame);
            m_spendTicketEffect.SetActive(true);
        }
        else if (((Component)m_helpButton).gameObject == button)
        {
            Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_challenge, SubHelpType.Help_challenge_6);
        }
        else if (((Component)m_changeMemberButton).gameObject == button || ((Component)m_selectMemberButton).gameObject == button)
        {

            // Passes -1 to the selection dialog when the stored companion ID has no player info,
            // so a stale ID is never offered as the current choice.
            int classId = Engine.Instance.BattleTagSubClassId;
            if (Engine.Instance.GetPlayerInfo(classId) == null)
                classId = -1;

            Engine.Instance.UIContainer.CreateProofTowerSubClassSelectDialog(classId, OnSelectSubClass);
        }
    }

    private bool CheckTicket()
    {
        // Reads the user PVE ticket count and compares it with the selected floor's cost. If it is
        // short, it shows a notice whose confirm action opens shop index 2, and it returns false
        // so the caller stops before starting.
        int currentTickCount = Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE);

        if (currentTickCount >= mapInfo.SpendTicket)
        {
            return true;
        }
        else
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(DialogComponent.DialogType.Type_NO, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice)
                                             , UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm)
                                             , UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughTicket)
                                             , () => 
                                             {
                                                 Engine.Instance.UIContainer.CreateShopDialog(2);
                                             });

            return false;
        }
    }

    private bool CheckSelectedSubClass()
    {
        // A companion counts as chosen only if its ID is not the invalid class value and the
        // engine has player info for it; the same test appears in UpdateSubCharInfo.
        if (Engine.Instance.BattleTagSubClassId == ClassID.Invalid.RawValue
            || Engine.Instance.GetPlayerInfo(Engine.Instance.BattleTagSubClassId) == null)
        {
            string noticeString = UIStringDatas.GetStringData(UIStringDatas.StringData.System);
            string confirmString = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
            string message = UIStringDatas.GetStringData(UIStringDatas.StringData.SubCharacterAutoPlayNotice);

            Engine.Instance.UIContainer.CreateDialog(DialogComponent.DialogType.Type_NO, noticeString, confirmString, message, null, null, 0, true);

            return false;
        }
        return true;
    }

    private void OnStartGame()
    {
        if (OnStartActionEvent == null)
        {
            return;
        }

        // Rebuilds the map ID from the selected floor, as GetStageMapID does. For example, a start
        // map ID of 1000 and floor 4 give map 1004.
        int mapId = LocalFormulaTable.Get(LocalFormulaDataTitle.ProofTowerStartMapID).Value + m_nSelectedStage;
        OnStartActionEvent(
                m_stageBlessSelector.IsSelected(0),
                m_stageBlessSelector.IsSelected(1),
                m_stageBlessSelector.IsSelected(2),
                m_stageBlessSelector.IsSelected(3),
                new MapID(mapId), 
                CombatTicketType.NormalTicket, 
                -1);
    }

    /// <summary>
    /// Entry point for showing the tower. selectStage and lastClearStage are map IDs. With
    /// lastClearStage -1 the selection is floor 0 whatever selectStage is.
    /// </summary>
    public void SetData(int selectStage, int lastClearStage)
    {
        m_nlastClearStage = lastClearStage;

        int floorIndex = 0;
        m_nSelectedStage = 0;

        if (m_nlastClearStage != -1)
        {
            // Converts the requested map ID to a floor index and clamps it to the valid floors.
            // With a start ID of 1000, selectStage 1012 and 10 floors, 12 is clamped to 9.
            floorIndex = GetFloorIndex(selectStage);
            int maxCount = LocalFormulaTable.Get(LocalFormulaDataTitle.ProofTowerMaxFloorCount).Value;
            m_nSelectedStage = Mathf.Clamp(floorIndex, 0, maxCount - 1);
        }

        // The map data is loaded before the floor view and the labels are built, so mapInfo, the
        // ticket labels and the button states match the selected floor.
        InvalidateMapData(m_nSelectedStage);

        InitFloorView();

        // 캐릭터 정보 갱신
        m_characterInfos[0].SetClassID(Engine.Instance.PlayerInfo.ClassID);
        UpdateSubCharInfo();

        // 연쇄 전투 체크
        InvalidateAutoPlay();

        SetFloorInfo();
    }

    /// <summary>
    /// Does nothing outside auto mode. In auto mode it refreshes the progress dialog if one exists,
    /// restores the four bless toggles saved when the repeat began, and starts the countdown to the
    /// next fight.
    /// </summary>
    private void InvalidateAutoPlay()
    {
        if (Engine.Instance.AutoGameMode == AutoGameMode.None)
        {
            return;
        }

        m_autoPlayProgressDialog = Engine.Instance.UIContainer.GetAutoPlayProgressDialog();
        if (m_autoPlayProgressDialog != null)
        {
            m_autoPlayProgressDialog.StateCheck(fadeIn:false);
        }

        for (int i = 0; i < 4; i++)
        {
            m_stageBlessSelector.buttons[i].toggle.value = Engine.Instance.ProofTowerBackupedStageBlessEnableArray[i];
        }

        StartCoroutine(OnCountDown());
    }

    /// <summary>
    /// Runs for five seconds of frame time. Each time the whole-second part of fTime changes, it
    /// spawns one countdown object, showing 5, 4, 3, 2 and then 1. If auto mode is switched off
    /// meanwhile, it closes the progress dialog and stops without starting a fight.
    /// </summary>
    private IEnumerator OnCountDown()
    {
        float fTime = 0f;

        int nCountDown = -1;

        while (fTime < 5f)
        {
            if (Engine.Instance.AutoGameMode == AutoGameMode.None)
            {
                m_autoPlayProgressDialog.OnDispose();
                yield break;
            }

            if ((int)fTime != nCountDown)
            {
                nCountDown = (int)fTime;
                var countDown = Instantiate(m_countDownPrefab);
                countDown.transform.parent = transform;
                countDown.transform.localScale = Vector3.one;
                countDown.transform.localPosition = Vector3.zero;
                countDown.setData(5 - nCountDown);
            }

            fTime += Time.deltaTime;
            yield return null;
        }

        // Always true when the loop ends normally. The fight then starts the same way as a manual
        // click on the combat button.
        if (fTime >= 5f)
        {
            Engine.Instance.UIContainer.BlockScreen(false, 0.8f, null, OnStartGame);
            m_spendTicketEffect.SetActive(true);
        }
    }

    /// <summary>
    /// Creates one renderer per floor up to the table's maximum, stacked upward in the scroll view.
    /// Each renderer gets its index, the floor-click callback, the selection and clear state, and
    /// its map description and reward data.
    /// </summary>
    public void InitFloorView()
    {
        int maxCount = LocalFormulaTable.Get(LocalFormulaDataTitle.ProofTowerMaxFloorCount).Value;

        for ( int i = 0; i < maxCount; ++i )
        {
            ProofTowerRenderer renderer = Instantiate(m_rendererPrefab);
            renderer.transform.parent = m_scrollView.transform;
            renderer.transform.localScale = Vector3.one;
            renderer.transform.localPosition = new Vector3(0, i * m_rendererHeight, 0f);

            Action<int> action = OnSelectedFloor;
            renderer.SetData(i, action);

            // Floor index of the last cleared floor, or -1 when nothing is cleared. Floors with an
            // index up to this value are marked as having their first reward done.
            int maxStage = m_nlastClearStage == -1 ? -1 : GetFloorIndex(m_nlastClearStage);
            renderer.UpdateSelection(m_nSelectedStage, maxStage);
            renderer.SetFirstRewardCheck(i <= maxStage);

            

            MapID mapID = new MapID(GetStageMapID(i));
            MapTable.MapInfo mapInfo = MapTable.Get(mapID);
            EliteStageTable.EliteStageInfo stageInfo = EliteStageTable.Get(mapID);

            renderer.SetRewardData(mapInfo.MapDesc, stageInfo);

            m_rendererList.Add(renderer);
        }

        // Maps the selected floor onto the slider, with 1 for floor 0 and 0 for the top floor.
        // With 10 floors, floor 3 gives 1 - 3/9, about 0.667.
        m_scrollController.value = 1 - (m_nSelectedStage / (maxCount - 1f));
    }

    /// <summary>
    /// Refreshes the floor title, the recommended stats, the player's current stats and the reward
    /// list for m_nSelectedStage, reading its own copy of the map row.
    /// </summary>
    private void SetFloorInfo()
    {
        m_recommendOffenceTitleLabel.text = "推奨攻撃力";
        m_recommendDefenseTitleLabel.text = "推奨防御力";
        m_playerOffenceTitleLabel.text = "現在攻撃力";
        m_playerDefenseTitleLabel.text = "現在防御力";
        // Floors are stored zero-based but shown one-based, so index 0 is shown as floor 1.
        m_labelFloor.text = string.Format("{0}階層", m_nSelectedStage + 1);

        MapID mapID = new MapID(GetStageMapID(m_nSelectedStage));
        MapTable.MapInfo mapInfo = MapTable.Get(mapID);

        if (mapInfo != null)
        {
            m_recommendOffenceDataLabel.text = mapInfo.RecommendInfo.RecommendOffence.ToString();
            m_recommendDefenseDataLabel.text = mapInfo.RecommendInfo.RecommendDeffence.ToString();
        }

        var player = Engine.Instance.Player;

        if (player != null)
        {
            // Compares the player's total offence and defence with the floor's recommended values;
            // the result sets both the label colour and the arrow suffix.
            CheckRecommendData(mapInfo.RecommendInfo.RecommendOffence, mapInfo.RecommendInfo.RecommendDeffence,
                              player.Stat.TotalOffence.Int, player.Stat.TotalDefence.Int);
        }

        MakeRewardData(mapID);
    }

    private void CheckRecommendData(int recommendOffence, int recommendDefense, int playerOffence, int playerDefense)
    {
        m_playerOffenceDataLabel.color = UIUnitConverter.TextColorChanger(recommendOffence, playerOffence);
        m_playerDefenseDataLabel.color = UIUnitConverter.TextColorChanger(recommendDefense, playerDefense);

        m_playerOffenceDataLabel.text = playerOffence + ArrowUnit(recommendOffence, playerOffence);
        m_playerDefenseDataLabel.text = playerDefense + ArrowUnit(recommendDefense, playerDefense);
    }

    /// <summary>
    /// Returns an up arrow when value is above 105% of standard, nothing when value is from
    /// standard to 105% inclusive, and a down arrow when it is below standard. With standard 1000:
    /// 1100 gives up, 1000 to 1050 give nothing, and 990 gives down.
    /// </summary>
    private string ArrowUnit(int standard, int value)
    {
        string overCheck;

        float data = standard * 1.05f;

        if (data < value)
        {
            overCheck = " " + UIStringDatas.GetStringData(UIStringDatas.StringData.ArrowUp);
        }
        else if (standard <= value && data >= value)
        {
            overCheck = string.Empty;
        }
        else
        {
            overCheck = " " + UIStringDatas.GetStringData(UIStringDatas.StringData.ArrowDown);
        }
        return overCheck;
    }

    /// <summary>
    /// Rewards come from the elite stage row for this map ID. When no row exists, the reward grid
    /// keeps whatever it showed before.
    /// </summary>
    private void MakeRewardData(MapID stageID)
    {
        var info = EliteStageTable.Get(stageID);
        if (info != null)
            setInventoryData(info.RewardDatas);
    }
	
    /// <summary>
    /// Resets the reward grid layout, then disposes every tracked reward slot and clears the list,
    /// so the next setInventoryData starts with no slots.
    /// </summary>
    public void DestroyRenderer()
    {
        scrollViewpositionReset();

        for (int i = 0; i < listRenderers.Count; i++)
		{
			InventoryEquipSlot destroy = listRenderers[i];
			destroy.Dispose();
		}
		
		listRenderers.Clear();
    }

    /// <summary>
    /// Looks up the scroll view from the panel only when the serialized reference is missing.
    /// Passing true also scrolls the view back to its start.
    /// </summary>
    public void scrollViewpositionReset(bool type = false)
    {
        if (m_scrollView == null)
        {
            m_scrollView = _ScrollViewPanel.GetComponent<UIScrollView>();
        }

        m_rewardGrid.Reposition();
        m_rewardGrid.repositionNow = true;
        if (type == true)
            m_scrollView.SetDragAmount(0f, 0f, false);
    }

    /// <summary>
    /// Rebuilds the reward grid from gacha entries. Icon and Stone entries are skipped, as are item
    /// entries whose group index is -1; every other entry gets one slot.
    /// </summary>
    public void setInventoryData(GachaData[] _arguments)
    {
        DestroyRenderer();
        // Detaches the old children from the grid so the following Reposition lays out only the
        // newly created slots.
        m_rewardGrid.transform.DetachChildren();
        
        for (int i = 0; i < _arguments.Length; i++)
        {
            if (_arguments[i].gachaType == GachaType.Icon || _arguments[i].gachaType == GachaType.Stone)
            {
                continue;
            }

            GachaData data = _arguments[i];
            GachaData gachaTypeData = new GachaData();

            if (data.gachaType == GachaType.Item)
			{
                if (data.itemGroupIndex == -1)
                {
                    continue;
                }

				// Resolves the item group to one item number for the main character's class, then
				// builds a display entry from that item's grade, icon and info.
				int itemNumber = ItemGroupTable.Get(data.itemGroupIndex, Engine.Instance.PlayerInfo.ClassID);
				ItemInfo itemInfo = ItemTable.GetItemInfo(new ItemTableID(itemNumber));
				
				gachaTypeData.gachaType = GachaType.Item;
				gachaTypeData.itemGrade = itemInfo.Grade;
				gachaTypeData.iconURL = itemInfo.IconID;
				gachaTypeData.number = itemNumber;
				gachaTypeData.itemInfo = itemInfo;
			}

            InventoryEquipSlot renderer = RendererInstantiate(i);
            // Items show the item their group resolved to and other types show their own data.
            renderer.SetData(data.gachaType == GachaType.Item ? gachaTypeData : data, UIStringDatas.StringData.EOF, CreateToolTip);

            listRenderers.Add(renderer);
        }
		m_rewardGrid.Reposition();
    }

    /// <summary>
    /// 툴팁 생성 메서드
    /// </summary>
    /// <param name="data">데이터</param>
    /// <param name="transform">툴팁 생성 위치</param>
    private void CreateToolTip(GachaData data, Transform transform)
    {
        // Builds the tooltip text by reward type. Items and stack items use their names, while
        // honor points, gold and gems use a localized label plus the amount. Any other type leaves
        // the text empty, and then no tooltip is shown.
        string strName = string.Empty;

        switch (data.gachaType)
        {
            case GachaType.Item:
                strName = data.itemInfo.Name;
                break;
            case GachaType.Stack_Item:
                strName = data.stackItemInfo.Name;
                break;
            case GachaType.HonorPoint:
                strName = UIStringDatas.GetStringData(UIStringDatas.StringData.HonorPoint) + " " + data.number;
                break;
            case GachaType.Gold:
                strName = UIStringDatas.GetStringData(UIStringDatas.StringData.Gold) + " " + data.number;
                break;
            case GachaType.Gem:
                strName = UIStringDatas.GetStringData(UIStringDatas.StringData.Gem) + " " + data.number;
                break;
            default:
                break;
        }

        ToolTipCreater(transform, strName);
    }

    /// <summary>
    /// Converts the slot's world position to UI coordinates for the tooltip. Both axes are scaled
    /// by the camera's height-to-width ratio and then by half of the UI root's manual width.
    /// </summary>
    private void ToolTipCreater(Transform target, string toolTipData)
    {
        if ( string.IsNullOrEmpty(toolTipData) )
        {
            return;
        }

        // With a 1920x1080 camera the ratio is 0.5625. A world x of 0.5 and a manual width of 1280
        // give 0.5 * 0.5625 * 640 = 180.
        float convertX = target.position.x * ((float)UICameraSingleton.Camera.pixelHeight / (float)UICameraSingleton.Camera.pixelWidth);
        float convertY = target.position.y * ((float)UICameraSingleton.Camera.pixelHeight / (float)UICameraSingleton.Camera.pixelWidth);
        
        int halfManualWidth = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2;

        int x = (int)(halfManualWidth * convertX);
        // The tooltip is raised 50 units above the converted point.
        int y = (int)(halfManualWidth * convertY) + 50;

        m_toolTip = Engine.Instance.UIContainer.CreateTooltipRenderer(toolTipData, x, y, false, false, 3f);
        // Drawn one depth above the scrolling panel so the reward slots do not cover it.
        m_toolTip.SetPanelDepth(_ScrollViewPanel.depth + 1);
    }

    /// <summary>
    /// Creates one reward slot under the grid. The slot gets a drag-scroll component so dragging on
    /// it still scrolls the list, and it is added to listRenderers.
    /// </summary>
    public InventoryEquipSlot RendererInstantiate(int value)
	{
		InventoryEquipSlot inventoryEquipSlot = Instantiate(this.m_rewardSlot);
		listRenderers.Add(inventoryEquipSlot);
		
		inventoryEquipSlot.transform.parent = m_rewardGrid.transform;
		inventoryEquipSlot.transform.localScale = Vector3.one;
        inventoryEquipSlot.gameObject.AddComponent<UIDragScrollView>();

		return inventoryEquipSlot;
	}

    /// <summary>
    /// Clicks are accepted only up to one floor past the last cleared floor. If floor 4 is the
    /// highest cleared, floors 0 to 5 respond; with nothing cleared, only floor 0 does.
    /// </summary>
    private void OnSelectedFloor(int index)
    {
        int maxStage = m_nlastClearStage == -1 ? -1 : GetFloorIndex(m_nlastClearStage);
        if (index > maxStage + 1)
        {
            return;
        }

        // Updates the old and the new renderer with the new index, so the old one drops its
        // highlight and the new one gains it before the selection changes.
        m_rendererList[m_nSelectedStage].UpdateSelection(index, maxStage);
        m_rendererList[index].UpdateSelection(index, maxStage);

        m_nSelectedStage = index;

        InvalidateMapData(index);

        SetFloorInfo();
    }

    #region 서브 캐릭터 설정
    /// <summary>
    /// 동행인 선택 버튼 액션
    /// </summary>
    /// <param name="classId">선택된 캐릭터 아이디</param>
    private void OnSelectSubClass(int classId)
    {
        // Stores the companion in the engine and saves it under the main character's class ID, so
        // each main class keeps its own companion choice.
        Engine.Instance.BattleTagSubClassId = classId;

        LocalDataContainer.SetSubClassID(Engine.Instance.PlayerInfo.ClassID, classId);
        LocalDataContainer.SaveData();

        UpdateSubCharInfo();

        // Re-runs the map data step so the bless selector and start buttons are refreshed after
        // the companion changes.
        InvalidateMapData(m_nSelectedStage);
    }

    /// <summary>
    /// 동행인 관련 UI 갱신
    /// </summary>
    private void UpdateSubCharInfo()
    {
        // 캐릭터 정보 갱신
        m_characterInfos[1].SetClassID(Engine.Instance.BattleTagSubClassId);
        // 동행인 상태 바꾸기.
        bool isSelected = (Engine.Instance.BattleTagSubClassId != ClassID.Invalid.RawValue) 
                          && Engine.Instance.GetPlayerInfo(Engine.Instance.BattleTagSubClassId) != null;

        // Shows the empty-companion or chosen-companion layout; exactly one of the two is active.
        m_subClassStates[0].SetActive(isSelected == false);
        m_subClassStates[1].SetActive(isSelected);

        // 버프 정보 갱신
        if (isSelected == true)
            UpdateBuffData(Engine.Instance.PlayerInfo.ClassID, Engine.Instance.BattleTagSubClassId);
        else
        {
            // Without a valid companion, the buff label shows the no-buff text and the value label
            // is cleared.
            m_buffLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerNoneTitle);
            m_buffValueLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// 서브 캐릭터 버프 데이터 업데이트
    /// </summary>
    /// <param name="mainClassID">메인 캐릭터 아이디</param>
    /// <param name="subClassID">서브 캐릭터 아이디</param>
    private void UpdateBuffData(int mainClassID, int subClassID)
    {
        // Looks up the buff for this main-and-companion pair. If either the pair row or its buff
        // row is missing, the labels fall back to the no-buff text.
        TagBuffTable.TagBuffData tagBuffData = Engine.Instance.DataManager.m_tagBuffTable.GetBuffData(mainClassID, subClassID);
        if (tagBuffData == null)
        {
            m_buffLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerNoneTitle);
            m_buffValueLabel.text = string.Empty;
            return;
        }

        BuffData buffData = Engine.Instance.DataManager.m_buffTable.GetBuffData(new BuffTypeID(tagBuffData.buffTypeId));
        if (buffData == null)
        {
            m_buffLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerNoneTitle);
            m_buffValueLabel.text = string.Empty;
            return;
        }

        m_buffLabel.text = NameTable.GetFullName(buffData.NameTableID);
        OptionValue[] options = UICreatureHelper.GetBuffOption(buffData);

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int j = 0; j < options.Length; ++j)
        {
            OptionValue value = options[j];
            // Every option except the last is followed by ", ". With two options the value label
            // reads like "A 1, B 2", and with one option "A 1".
            string format = options.Length == 1 ? "{0} {1}" : (j == options.Length - 1) ? "{0} {1}" : "{0} {1}, ";
            sb.AppendFormat(format, value.GetDesc(), value.GetValue());
        }

        m_buffValueLabel.text = sb.ToString();
    }
    #endregion

    /// <summary>
    /// Loads the map row for the floor into the shared mapInfo field and refreshes the cost,
    /// progress, bless and button state. If the row is missing, it logs an error, shows progress as
    /// 0/0 and returns, so the other labels and buttons keep their previous state.
    /// </summary>
    private void InvalidateMapData( int floorIndex )
    {
        MapID mapID = new MapID(GetStageMapID(floorIndex));
        mapInfo = MapTable.Get(mapID);

        if (mapInfo == null)
        {
            Util.EditorLogError("[ProofTower] Invalidate Map ID : " + mapID);
            m_achievementLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerCurrentFloor, 0, 0);
            return;
        }

        m_spendTicketCountLabel.text = string.Format("x{0}", mapInfo.SpendTicket);
        int maxCount = LocalFormulaTable.Get(LocalFormulaDataTitle.ProofTowerMaxFloorCount).Value;
        // Progress is shown one-based against the floor count; for example, floor index 2 of 10
        // shows 3 and 10.
        m_achievementLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ProofTowerCurrentFloor, floorIndex + 1, maxCount);

        StageBlessKey key = new StageBlessKey(CombatType.ProofTower, mapInfo.BlessCondition);
        // Tutorial maps force every bless toggle off; other maps use the bless condition from the
        // map row.
        m_stageBlessSelector.forceDisableAll = (mapInfo.CombatType == CombatType.Tutorial);
        m_stageBlessSelector.Setup(key, Engine.Instance.ProofTowerBackupedStageBlessEnableArray);

        // 전투 시작 버튼
        bool interactable = IsSatisfiedChallengeStartCondition(mapInfo);
        // Both start buttons and the confirm effect follow the same unlock check, so a locked
        // floor cannot be started by either path.
        m_combatButton.isEnabled = interactable;
        m_sequentialCombatButton.isEnabled = interactable;
        m_confirmBtnEffect.SetActive(interactable);

        m_spendTicketEffectLabel.text = "-" + mapInfo.SpendTicket;
    }

    /// <summary>
    /// A floor can start when its map has no previous map or when the engine reports that previous
    /// map as cleared; a null map row can never start.
    /// </summary>
    private bool IsSatisfiedChallengeStartCondition(MapTable.MapInfo mapInfo)
    {
        if (mapInfo == null)
        {
            return false;
        }

        // A floor with no previous map can always start.
        if (mapInfo.PreviousMap == MapID.Invalid.RawValue)
        {
            return true;
        }

        return Engine.Instance.IsClearedMap(new MapID(mapInfo.PreviousMap));
    }

    private void OnExit()
    {
        // Runs the dialog's fade-out with 0 when the top bar's exit action fires.
        fadeOutEffect(0);
    }

    private void OnOpenShopDialog(int nIndex)
    {
        Engine.Instance.UIContainer.CreateShopDialog(nIndex);
    }

    /// <summary>
    /// Floor index to map ID: the start map ID plus the index. For example, a start of 1000 and
    /// floor 3 give 1003.
    /// </summary>
    private int GetStageMapID(int floorIndex)
    {
        int startMapID = LocalFormulaTable.Get(LocalFormulaDataTitle.ProofTowerStartMapID).Value;
        return startMapID + floorIndex;
    }

    /// <summary>
    /// Map ID to floor index, the reverse of GetStageMapID: 1003 with a start of 1000 gives floor
    /// 3. A map ID below the start gives a negative index.
    /// </summary>
    private int GetFloorIndex(int mapID)
    {
        int startMapID = LocalFormulaTable.Get(LocalFormulaDataTitle.ProofTowerStartMapID).Value;
        return mapID - startMapID;
    }
}
