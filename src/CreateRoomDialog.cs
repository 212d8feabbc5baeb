/*
 * Runs the dialog for choosing a normal-mode stage and entering it, or for clearing it instantly
 * with extinct tickets. setData stores the caller's callbacks and ticket counts, then calls
 * SetMapInfo, which calls Invalidate. Invalidate first rebuilds the tabs and the elite reward
 * list. Once Start has run, it also fills the labels, stars, buttons and blessing choices from
 * MapTable and the engine's player state. Starting a stage goes through CanStartStage, then
 * StartStage, then CreateRoomStartEvent. A repeat auto-play armed by setData counts down in Update
 * and then calls StartStage. An extinct clear sends one request packet per ticket used, chaining
 * each request from the previous response until enough results are collected.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides DialogComponent's Start, OnEnable, OnDisable and DisposeDialog, and calls the base
/// version in each.
/// </summary>
public class CreateRoomDialog : DialogComponent
{
	/// <summary>
	/// Reward slots currently under the scroll grid; DestroyRenderer disposes every entry and
	/// empties the list before a new reward set is built.
	/// </summary>
	[SpaceAttribute]
	[HideInInspector]
	private List<InventoryEquipSlot> listRenderers = new List<InventoryEquipSlot>();
	
	public delegate void StartAction(bool b1, bool b2, bool b3, bool b4, MapID id, CombatTicketType ticketType = CombatTicketType.None, int roomID = -1);

	/// <summary>
	/// Set at the end of Start's setup; until then Invalidate stops after rebuilding the tabs, so
	/// labels are only filled once the serialized widgets have been initialised.
	/// </summary>
	private bool _isStarted;
	
	public TopGoodsBar m_topGoodsBarPrefeb;
	public UIButton prevStageButton;
	public UIButton nextStageButton;
	public UIButton startButton;
	public UIButton questionButton;
	public UIButton downloadButton;
	public UIButton m_extinct1StageButton;
	public UIButton m_extinctTicketExtentionButton;
	public UIButton m_autoPlayStage;
	public UIButton ShopButton;
	public UIButton InventoryButton;

	public UIButton AutoPlayDisableButton;
	public UIButton AutoClearDisableButton;

	public UITextureLoaderFromAssetBundle m_backGroundTexture;
	public UIParticleSystem m_confirmButtonShowEffect;

	public UILabel stageTitleLabel;
	public UILabel m_subTitleLabel;


	public UITextureLoaderFromAssetBundle npcPortrait;
	
	public UILabel stageInfoTitleLabel;
	public UILabel stageInfoLabel;
	
	public GameObject startConsumeEffect;
	public UILabel startConsumeEffectLabel;

	public UILabel startButtonTitle;
	public UILabel startButtonTicketData;

	public UILabel m_lenkedAutoPlayButtonLabel;
	
	public UILabel m_recommendOffenceTitleLabel;
	public UILabel m_recommendDeffenceTitleLabel;
	public UILabel m_recommendOffenceDataLabel;
	public UILabel m_recommendDeffenceDataLabel;

	public UILabel m_playerOffenceTitleLabel;
	public UILabel m_playerDeffenceTitleLabel;
	public UILabel m_playerOffenceDataLabel;
	public UILabel m_playerDeffenceDataLabel;
	
	[SerializeField]
	private TabContainer m_tabContainer;
	[SerializeField]
	private UILabel m_skipCutSceneToggleLabel;
	[SerializeField]
	private GameObject m_storyLabelContainer;
	[SerializeField]
	private GameObject m_storyClippingCollider;
	[SerializeField]
	private GameObject m_skipToggleLockIcon;

	public CountDownComponent m_countDownComponent;
	
	public UILabel m_stageClearRewardTitleLabel;
	public UILabel m_stageClearRewardDescLabel;
	public UIProgressBar m_stageClearRewardProgressbar;
	public UILabel m_stageClearRewardProgressbarLabel;
	public UIButton m_stageClearRewardGetButton;
	public GameObject m_stageClearRewardGetButtonEffect;
	public UISprite m_stageClearRewardGetButtonType;
	public UILabel m_stageClearRewardGetButtonLabel;
	public UISprite[] m_mapClearStar;
	public GameObject m_container;

	[SerializeField]
	private UIToggle m_skipCutSceneToggle;
	[SerializeField]
	private UIButton m_skipCutSceneQuestionButton;

	[SpaceAttribute]
	[SerializeField]
	[HeaderAttribute("정예 창에서 가져온것")]
	private GameObject m_rewardClippingCollider;

	[SerializeField]
	private UIPanel _ScrollViewPanel;		// 스크롤뷰의 패널
	[SerializeField]
	private UIGrid _scrollViewGrid;		// 스크롤뷰 내부의 그리드
	[SerializeField]
	private InventoryEquipSlot _inventoryEquipSlot;	// 장비 슬롯 오브젝트
	[SerializeField]
	private UILabel _rewardTitleLabel;

	private UIScrollView m_scrollView;							// 스크롤뷰 컴포넌트
	/// <summary>
	/// MakeRewardData rebuilds the reward slots only when m_mapId differs from this value, so a
	/// refresh on the same map keeps the existing slots.
	/// </summary>
	private MapID m_changedMapID;									// 맵이 바뀔 때 체크하기위한 용도



	/// <summary>
	/// MapID.Invalid means no stage is selected; Invalidate then does nothing.
	/// </summary>
	protected MapID m_mapId = MapID.Invalid;
	private MapID prevStageMapId = MapID.Invalid;
	private MapID nextStageMapId = MapID.Invalid;

	/// <summary>
	/// Set to NormalStage by every Invalidate that has a valid map.
	/// </summary>
	private RoomType m_roomType;									// 방 타입


	// 방 생성창에 섬멸권 에 관련된 UI 추가
	public UILabel m_extinctStageTitleLabel;

	public UILabel m_extinctOwnTicketCountLabel;
	public UILabel m_extinctStageInfoLable;
	public UILabel m_extinctStageButtonLabel;
	public UILabel m_extinctStageNeedTicketLabel;

	public UISprite m_extinctTicketIconSprite;

	public UIButton m_helpExtinctStage;

	public UIProgressBar m_extinctStageProgressBar;

	/// <summary>
	/// Holds the value passed to setData, which defaults to -1 when the caller gives none. Server
	/// confirm packets overwrite it after an extinct clear or a ticket-cap purchase.
	/// </summary>
	private int m_remainExtinctTicket;
	private int m_maxExtinctTicket;
	/// <summary>
	/// Count of earlier paid clears; SetExtinctTicketInfo looks up the entry one past it to price
	/// the next paid clear.
	/// </summary>
	private int m_accumulatedExtinctGemIndex;

	/// <summary>
	/// Currency and price of a paid clear when no tickets remain, chosen by SetExtinctTicketInfo
	/// and read by IsCheckExtinctStageByGem and CheckOwnTicket.
	/// </summary>
	private ProductType m_productTypeForExtinctStage;
	private int m_priceForExtinctStage;

	/// <summary>
	/// Responses gathered during one chained extinct run; emptied at the start of every
	/// OnClickExtincStage and passed to the reward dialog when the run completes.
	/// </summary>
	private readonly List<ExtinctStageConfirmPacket> m_extinctResultDatas = new List<ExtinctStageConfirmPacket>();

	// 상점 뛰우기
	private Action<int> OnShopCreate;
	/// <summary>
	/// Created from m_topGoodsBarPrefeb the first time Invalidate reaches it, then only updated
	/// with the new category.
	/// </summary>
	private TopGoodsBar m_topGoodsBar;

	/// <summary>
	/// Caller's callback, run by DialogClose before the fade-out.
	/// </summary>
	private System.Action endEvent;

	private Action<System.Action> OnCreateInventoryDialog;

	// 월드맵 다이어로그 애니메이션
	private WorldMapDialog m_worldmapDialog;

	// 스테이지 축복
	public StageBlessSelector stageBlessSelector;

	/// <summary>
	/// Made once in Start and kept under the start button; hidden while the inventory dialog covers
	/// this one.
	/// </summary>
	private UIParticleSystem m_particleEffect;

	/// <summary>
	/// Most recent reward tooltip, disposed when the map changes, the dialog closes or it is
	/// disposed.
	/// </summary>
	private TooltipRenderer m_toolTip;

	/// <summary>
	/// Sets the fixed label texts and creates the start-button particle. It then sets _isStarted,
	/// and only after that does it refresh the map chosen by an earlier setData call, because
	/// Invalidate skips its label work until the flag is true.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		m_skipCutSceneToggleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.StoryMovieJump);
		m_recommendOffenceTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RecommendOffence);
		m_recommendDeffenceTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RecommendDeffence);
		m_playerOffenceTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PlayerOffence);
		m_playerDeffenceTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PlayerDeffence);
		m_stageClearRewardTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.StageClearRewardTitle);
		m_stageClearRewardGetButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ReceiveReward);
		startButtonTitle.text = UIStringDatas.GetStringData(UIStringDatas.StringData.DungeonJoin);


		m_backGroundTexture.SetTextureName("challenge_back_00");

		if (m_particleEffect == null)
		{
			m_particleEffect = Instantiate(m_confirmButtonShowEffect) as UIParticleSystem;
			m_particleEffect.transform.parent = startButton.transform;
			m_particleEffect.transform.localPosition = Vector3.zero;
			m_particleEffect.transform.localScale = Vector3.one;
			// Depth is offset 100 above the button's child sprite so the effect draws over the
			// button.
			m_particleEffect.depth = startButton.GetComponentInChildren<UISprite>().depth + 100;
		}

		_isStarted = true;
		if (m_mapId != MapID.Invalid)
			SetMapInfo(m_mapId);

		// 방 생성창에 섬멸권 에 관련된 UI 추가
		m_extinctStageTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ExtincStageTitle);
		m_extinctStageInfoLable.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ExtincStageTicketDesc);
		m_extinctStageButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ExtincStage);


		m_lenkedAutoPlayButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LinkedAutoPlay);
	}

	/// <summary>
	/// The two subscriptions made here are removed in OnDisable, which keeps the handlers from
	/// stacking when the dialog is enabled again.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		// Mission changes refresh the clear-reward progress bar and button.
		Engine.Instance.MissionManager.OnMissionsUpdated += InvalidateStageClearReward;

		// Inventory changes rerun the full Invalidate, which affects the bag-space checks and the
		// reward list.
		UIEventListenerProxy.Get(gameObject).OnInventoryChanged += Invalidate;
	}

	protected override void OnDisable()
	{
		UIEventListenerProxy.Get(gameObject).OnInventoryChanged -= Invalidate;
		Engine.Instance.MissionManager.OnMissionsUpdated -= InvalidateStageClearReward;
		// Drops the StartTicketButtonAni callback that setData installed on the engine.
		Engine.Instance.OnLoadLevelSuccessd = null;
		base.OnDisable();
	}
	
	/// <summary>
	/// Main entry point used by the caller. If AutoGameMode is still active from a repeat run, it
	/// recomputes how many more runs are affordable. Zero runs ends the mode. Otherwise a
	/// five-second countdown is armed and the buttons are locked; Update then starts the stage.
	/// Example: 30 PVE tickets at SpendTicket 6 allow 5 runs, and 8 free slots at 4 per run allow
	/// 2, so the count is 2.
	/// </summary>
	public void setData(bool isOnVillage, MapID mapId, System.Action endActionEvent = null, Action<int> createShop = null, Action<Action> showInventoryDialog = null,
		WorldMapDialog worldmapDialog = null, int remainExtinctTicket = -1, int maxExtinctTicket = -1, int accumulatedExtinctGemIndex = -1)
	{
		endEvent = endActionEvent;
		OnShopCreate = createShop;
		OnCreateInventoryDialog = showInventoryDialog;
		m_worldmapDialog = worldmapDialog;

		m_remainExtinctTicket = remainExtinctTicket;
		m_maxExtinctTicket = maxExtinctTicket;
		m_accumulatedExtinctGemIndex = accumulatedExtinctGemIndex;

		// Runs the ticket-spend effect once the engine reports the combat level loaded.
		Engine.Instance.OnLoadLevelSuccessd = StartTicketButtonAni;

		SetMapInfo(mapId);

		m_autoPlayProgressDialog = Engine.Instance.UIContainer.GetAutoPlayProgressDialog();
		// The progress dialog's events pause and resume the countdown, and an abort cancels it and
		// unlocks the buttons.
		if (m_autoPlayProgressDialog != null)
		{
			m_autoPlayProgressDialog.ShowDialog += PauseAutoGameMode;
			m_autoPlayProgressDialog.OnDispose += UnPauseAutoGameMode;
			m_autoPlayProgressDialog.AbortAutoPlay += AbortAutoPlay;
		}

		if (Engine.Instance.AutoGameMode != AutoGameMode.None)
		{
			SetAutoPlayCount();

			if (m_autoPlayPossibleTotalCount < 1)
			{
				Engine.Instance.AutoGameMode = AutoGameMode.None;
			}
			else
			{
				m_countDown = 5.0f;

				AllButtonEnabled(false);
			}
		}

		// The help button is shown only when opened from the village.
		questionButton.gameObject.SetActive(isOnVillage);
	}

	/// <summary>
	/// Maps the selected tab to a view. With an elite reward there are two tabs, so index 0 shows
	/// the reward list and index 1 shows the story. With no reward only the story tab exists at
	/// index 0, so the flag is inverted and index 0 shows the story.
	/// </summary>
	private void ClickEvent(int selectedTabIndex)
	{
		bool isNormal = selectedTabIndex == 0;

		if (m_haveReward == false)
			isNormal = !isNormal;

		m_storyLabelContainer.SetActive(!isNormal);
		m_storyClippingCollider.SetActive(!isNormal);
		_ScrollViewPanel.gameObject.SetActive(isNormal);
		m_rewardClippingCollider.SetActive(isNormal);
	}

	/// <summary>
	/// True when the current map has an EliteStageTable entry; set by Invalidate through
	/// MakeRewardData.
	/// </summary>
	private bool m_haveReward;

	private AutoPlayProgressDialog m_autoPlayProgressDialog;

	private void PauseAutoGameMode()
	{
		PauseCountDown = true;
	}

	private void UnPauseAutoGameMode()
	{
		PauseCountDown = false;
	}

	/// <summary>
	/// A zero countdown makes Update return at once, so the pending automatic StartStage never
	/// happens.
	/// </summary>
	private void AbortAutoPlay()
	{
		m_countDown = 0;

		AllButtonEnabled(true);
	}

	/// <summary>
	/// Star level of the current map from the engine's clear records, or -1 when there is no
	/// record; the value 2 unlocks auto play and extinct clears.
	/// </summary>
	private int m_clearCount;

	/// <summary>
	/// Countdown state: m_countDown is the seconds left, with 0 meaning idle, and m_countSec is the
	/// whole second last shown.
	/// </summary>
	private bool PauseCountDown = false;
	private float m_countDown = 0.0f;
	private int m_countSec = 0;

	/// <summary>
	/// Drives the repeat countdown. It does nothing while paused, idle or while the progress dialog
	/// shows its end screen. A new countdown number is spawned whenever the rounded-up seconds
	/// change. Starting from 5.0, it shows 5, 4, 3, 2 and then 1, because 4.9 still rounds up to 5.
	/// </summary>
	private void Update()
	{
		if (PauseCountDown)
			return;

		if (m_countDown == 0)
			return;

		if (m_autoPlayProgressDialog != null && m_autoPlayProgressDialog.ShowEndDialog)
			return;

		if ((int)Math.Ceiling(m_countDown) != m_countSec)
		{
			m_countSec = (int)Math.Ceiling(m_countDown);

			CountDownShow(m_countSec);
		}

		// Unscaled time keeps the countdown running at real speed even if the game's time scale is
		// changed.
		m_countDown -= Engine.Instance.UnscaledDeltaTime;

		// Clamping to zero returns Update to the idle state, so StartStage is called once per
		// countdown.
		if (m_countDown <= 0)
		{
			m_countDown = 0;

			StartStage();
		}
	}

	// 새로 생성된 카운트다운 컴포넌트를 가지고 와서 활성화 시킨다
	public void CountDownShow(int _value)
	{
		CountDownComponent countDown = Instantiate(m_countDownComponent) as CountDownComponent;
		countDown.transform.parent = transform;
		countDown.transform.localScale = Vector3.one;
		countDown.transform.localPosition = new Vector3(0f, 0f, 0f);
		countDown.setData(_value);
	}

	#region Set
	/// <summary>
	/// Shared by setData and the previous and next stage buttons; storing the map before Invalidate
	/// is required because Invalidate reads only m_mapId.
	/// </summary>
	protected void SetMapInfo(MapID mapId)
	{
		m_mapId = mapId;
		Invalidate();
	}
	#endregion

	/// <summary>
	/// Lower of the runs the PVE tickets allow and the runs the free bag slots allow, as computed
	/// by SetAutoPlayCount.
	/// </summary>
	private int m_autoPlayPossibleTotalCount;
	/// <summary>
	/// Number of chained requests in one extinct run; the single-clear button sets it to 1.
	/// </summary>
	private int m_extinctTicketCount;

	/// <summary>
	/// Refreshes the whole dialog in two phases. Tabs and rewards are rebuilt whenever a map is
	/// set. Labels, stars, buttons and blessings are filled only after Start and only if MapTable
	/// knows the map. Also called on inventory changes and after a division download.
	/// </summary>
	public virtual void Invalidate()
	{
		if (m_mapId != MapID.Invalid)
		{
			// Existing tab buttons are cleared and detached so each refresh rebuilds the tab list
			// from nothing.
			m_tabContainer.ClearAll();
			m_tabContainer.transform.DetachChildren();
			m_haveReward = MakeRewardData();

			if (m_haveReward)
				m_tabContainer.AddTabbutton(UIStringDatas.GetStringData(UIStringDatas.StringData.DetailInfo));
			// The star row, the skip-toggle group, the clear-reward group and the auto-play button
			// are shown only for maps with an elite reward.
			m_mapClearStar[0].transform.parent.gameObject.SetActive(m_haveReward);
			m_skipToggleLockIcon.transform.parent.gameObject.SetActive(m_haveReward);
			m_stageClearRewardGetButton.transform.parent.gameObject.SetActive(m_haveReward);
			m_autoPlayStage.gameObject.SetActive(m_haveReward);

			m_tabContainer.AddTabbutton(UIStringDatas.GetStringData(UIStringDatas.StringData.ShowStoryBtn));
			m_roomType = RoomType.NormalStage;
			m_tabContainer.OnTabSelected += ClickEvent;
			m_tabContainer.selectedTabbuttonIndex = 0;
			m_tabContainer.InvalidateTabbuttons();

			if (m_toolTip != null)
				m_toolTip.DisposeDialog();
		}

		if (!_isStarted || m_mapId == MapID.Invalid)
			return;

		var mapInfo = MapTable.Get(m_mapId);
		// A missing map entry is logged and stops the refresh; the tab rebuild above has already
		// happened.
		if (mapInfo == null)
		{
			Debug.LogError("Map not found for " + m_mapId);
			return;
		}
		var spendTicket = mapInfo.SpendTicket;
		var mapName = mapInfo.MapName;
		var displayName = mapInfo.DisplayName;
		var npc = mapInfo.Npc;
		var descTitle = mapInfo.MapDescTitle;
		var desc = mapInfo.MapDesc;
		var recommendOffence = mapInfo.RecommendInfo.RecommendOffence;
		var recommendDeffence = mapInfo.RecommendInfo.RecommendDeffence;
		var category = UIUnitConverter.GetMapCategoryName(mapInfo.Category, mapInfo.GetMapDisplayType);

		if (m_topGoodsBar == null)
		{
			m_topGoodsBar = Instantiate(m_topGoodsBarPrefeb) as TopGoodsBar;
			m_topGoodsBar.transform.parent = m_container.transform;
			m_topGoodsBar.transform.localScale = Vector3.one;
			m_topGoodsBar.SetData(category, () => { DialogClose(); }, OnShopCreate, null, TopGoodsBarType.NormalType);
		}
		else
		{
			m_topGoodsBar.SetData(category);
		}

		this.m_subTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Stage) + " " + displayName;
		// Example: a SpendTicket of 6 shows "x6"; StartTicketButtonAni later copies this text.
		this.startButtonTicketData.text = "x" + spendTicket;
		this.stageTitleLabel.text = mapName;
		this.npcPortrait.SetTextureName(npc);
		this.stageInfoTitleLabel.text = descTitle;
		this.stageInfoLabel.text = desc;

		m_recommendOffenceDataLabel.text = recommendOffence.ToString();
		m_recommendDeffenceDataLabel.text = recommendDeffence.ToString();
		m_storyLabelContainer.GetComponent<UIScrollView>().ResetPosition();

		CheckRecommendData(recommendOffence, recommendDeffence, Engine.Instance.Player.Stat.FinalOffenceValue, Engine.Instance.Player.Stat.FinalDefenceValue);

		var infos = Engine.Instance.MapClearInfos;

		// Every matching record is read, so if a map appears more than once the last match sets
		// the level.
		m_clearCount = -1;
		for (int i = 0; i < infos.Length; i++)
		{
			if (infos[i].MapID == m_mapId)
				m_clearCount = infos[i].Level.RawValue;
		}

		if (m_clearCount != -1)
		{
			// Star i is lit when i is at most the clear level. Example: level 1 on a three-star
			// row lights stars 0 and 1 and hides star 2.
			for (int i = 0; i < m_mapClearStar.Length; i++)
			{
				if (i <= m_clearCount)
					m_mapClearStar[i].alpha = 1;
				else
					m_mapClearStar[i].alpha = 0;
			}
		}
		else
		{
			for (int i = 0; i < m_mapClearStar.Length; i++)
			{
				m_mapClearStar[i].alpha = 0;
			}
		}

		bool isPossibleAutoPlay = IsPossibleAutoPlay();

		// Each disabled button opens the pass-ticket notice with a different flag. The auto-play
		// one appears only on maps with an elite reward; the auto-clear one appears whenever the
		// map has not reached clear level 2.
		AutoPlayDisableButton.gameObject.SetActive(!isPossibleAutoPlay && m_haveReward);
		AutoClearDisableButton.gameObject.SetActive(!isPossibleAutoPlay);

		m_extinct1StageButton.gameObject.SetActive(isPossibleAutoPlay);

		// When the map's scene is not downloaded, the download button replaces the start button.
		var isPossibleLocalPlay = DivisionDownPlayPossible(mapInfo);
		startButton.gameObject.SetActive(isPossibleLocalPlay);
		downloadButton.gameObject.SetActive(!isPossibleLocalPlay);

		// Auto play needs both the clear level and a locally playable scene.
		m_autoPlayStage.isEnabled = isPossibleAutoPlay && isPossibleLocalPlay;

		m_extinctTicketIconSprite.gameObject.SetActive(isPossibleAutoPlay);
		m_extinctStageButtonLabel.gameObject.SetActive(isPossibleAutoPlay);

		// The skip toggle is usable only when auto play is possible; otherwise it is forced off
		// instead of restoring the saved preference.
		m_skipCutSceneToggle.gameObject.GetComponent<UIButton>().isEnabled = isPossibleAutoPlay;
		if (isPossibleAutoPlay)
			m_skipCutSceneToggle.value = Engine.Instance.SaveSkipCutScene;
		else
			m_skipCutSceneToggle.value = false;

		m_skipToggleLockIcon.gameObject.SetActive(Engine.Instance.TutorialGuideManager.TutorialStarted == true);

		//축복 관련 설정
		StageBlessKey stageBlessKey = new StageBlessKey(CombatType.Normal, mapInfo.BlessCondition);
		// Tutorial maps disable every blessing. Other maps restore the last selection that
		// StartStage backed up.
		stageBlessSelector.forceDisableAll = mapInfo.CombatType == CombatType.Tutorial;
		stageBlessSelector.Setup(stageBlessKey, Engine.Instance.BackupedStageBlessEnableArray, false);

		// 스테이지 이동
		prevStageMapId = MapTable.FindPrevMapInfo(m_mapId, CombatType.Normal);
		nextStageMapId = MapTable.FindNextMapInfo(m_mapId, CombatType.Normal);

		MapTable.MapInfo prevInfo = MapTable.Get(prevStageMapId);

		var displayData = WorldMapCategorySelector.GetMapDisplayData(mapInfo.Category);

		// The previous button also requires the same display type as the current map, so
		// navigation stays within one display group.
		prevStageButton.isEnabled = prevStageMapId != MapID.Invalid && Engine.Instance.IsOpenedMap(prevStageMapId) && prevInfo.GetMapDisplayType == mapInfo.GetMapDisplayType;
		// The next button requires the next map's category to be no higher than the display data's
		// end index for that map's level.
		nextStageButton.isEnabled = nextStageMapId != MapID.Invalid && Engine.Instance.IsOpenedMap(nextStageMapId) && MapTable.Get(nextStageMapId).Category <= displayData.EndIndex[MapTable.Get(nextStageMapId).Key.MapLevel];

		InvalidateStageClearReward();

		// 섬멸권
		SetExtinctTicketInfo();

		// Passing true also scrolls the reward list back to its start.
		scrollViewpositionReset(true);

		_rewardTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CompensationListInfo);

		// A pending repeat countdown keeps the buttons it disabled off.
		if (m_countDown > 0)
			AllButtonEnabled(false);
	}

	/// <summary>
	/// A stage is playable when its added scene is not part of the asset-bundle scene table, or
	/// when the matching division is installed. The division index is the map's display type plus
	/// 1, so display type 0 checks division 1.
	/// </summary>
	private static bool DivisionDownPlayPossible(MapTable.MapInfo mapInfo)
	{
		var containScene = SceneToABTable.IsContainScene(mapInfo.AddSceneName.ToLower());
		var isInstalled = InstallState.IsInstalled((int)mapInfo.GetMapDisplayType + 1);
		return isInstalled || containScene == false;
	}

	/// <summary>
	/// Reads the ClearStoryInCategoryHistory mission for the map's category. Example: a NowCount of
	/// 3 against a Repeat_Count of 5 fills the bar to 0.6 and leaves the reward button disabled
	/// until the count reaches 5.
	/// </summary>
	private void InvalidateStageClearReward()
	{
		var mapInfo = MapTable.Get(m_mapId);
		if(mapInfo == null)
			return;
		
		var clearStoryInfo = Engine.Instance.MissionManager.GetSyncedMissionStoryMode("ClearStoryInCategoryHistory", mapInfo.Category);
		if (clearStoryInfo == null)
		{
			Debug.LogWarning("Couldn't find story mode info has Clear_Story_ID.");
			return;
		}

		var difficultyTitle = WorldMapCategorySelector.CategoryToDisplayInt(mapInfo.Category).ToString();
		m_stageClearRewardDescLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.StageClearRewardDescFormat),
			difficultyTitle, clearStoryInfo.Repeat_Count);

		m_stageClearRewardProgressbar.value = clearStoryInfo.NowCount / (float)clearStoryInfo.Repeat_Count;
		m_stageClearRewardProgressbarLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.StageClearRewardProgressbarFormat),
			clearStoryInfo.NowCount, clearStoryInfo.Repeat_Count);

		m_stageClearRewardGetButton.isEnabled = (clearStoryInfo.NowCount >= clearStoryInfo.Repeat_Count);
		m_stageClearRewardGetButtonEffect.SetActive(m_stageClearRewardGetButton.isEnabled);
	}

	/// <summary>
	/// 권장치와 비교하여 현재 상태를 UI로 표현해줍니다
	/// </summary>
	private void CheckRecommendData(int recommendOffence, int recommendDeffence, int playerOffence, int playerDeffence)
	{
		m_playerOffenceDataLabel.color = UIUnitConverter.TextColorChanger(recommendOffence, playerOffence);
		m_playerDeffenceDataLabel.color = UIUnitConverter.TextColorChanger(recommendDeffence, playerDeffence);

		m_playerOffenceDataLabel.text = playerOffence + ArrowUnit(recommendOffence, playerOffence);
		m_playerDeffenceDataLabel.text = playerDeffence + ArrowUnit(recommendDeffence, playerDeffence);
	}

	/// <summary>
	/// Compares value with standard and a 5% band above it. With a standard of 1000 the band ends
	/// at 1050: 1100 gets an up arrow, 1030 or exactly 1050 gets no arrow, and 990 gets a down
	/// arrow.
	/// </summary>
	private string ArrowUnit(int standard, int value)
	{
		string _btnText;
		float calc = standard * 1.05f;

		if (calc < value)
		{
			_btnText = " " + UIStringDatas.GetStringData(UIStringDatas.StringData.ArrowUp);
		}
		else if (standard <= value && calc >= value)
		{
			_btnText = string.Empty;
		}
		else
		{
			_btnText = " " + UIStringDatas.GetStringData(UIStringDatas.StringData.ArrowDown);
		}

		return _btnText;
	}

	/// <summary>
	/// Does nothing unless setData received an inventory callback. Otherwise it fades this dialog
	/// and the world map to transparent in 0.05 seconds and hides the particle. It then hands
	/// OnDesposeInventory to the caller to run when the inventory closes.
	/// </summary>
	private void CreateInventoryDialog()
	{
		if (OnCreateInventoryDialog != null)
		{
			if (m_worldmapDialog != null)
			{
				TweenAlpha.Begin(m_worldmapDialog.gameObject, 0.05f, 0);
			}

			TweenAlpha.Begin(gameObject, 0.05f, 0);
			m_particleEffect.gameObject.SetActive(false);
			OnCreateInventoryDialog(OnDesposeInventory);
		}
	}
	/// <summary>
	/// Reverses CreateInventoryDialog: fades both dialogs back in and shows the particle again.
	/// </summary>
	private void OnDesposeInventory()
	{
		Util.DevLog("월드맵이랑 방생성창 보이기");
		if (m_worldmapDialog != null)
		{
			TweenAlpha.Begin(m_worldmapDialog.gameObject, 0.05f, 1);
		}
		TweenAlpha.Begin(gameObject, 0.05f, 1);
		m_particleEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// Click dispatcher that compares the clicked object against each known button.
	/// </summary>
	public void OnButtonClick(GameObject target)
	{
		// Casting to object compares the references directly and bypasses Unity's overloaded
		// equality operator.
		if ((object)target.transform == (object)startButton.transform)
		{
			// The checks run here to show notices at once, and StartStage repeats them after the
			// 0.8-second screen block.
			if (!CanStartStage())
				return;

			// ESC is ignored from this point so the dialog cannot be closed while the stage load
			// begins.
			IgnoreESCEvent = true;

			Engine.Instance.UIContainer.BlockScreen(false, 0.8f, null, StartStage);
		}
		else if (target == m_stageClearRewardGetButton.gameObject)
		{
			var mapInfo = MapTable.Get(m_mapId);
			if(mapInfo == null)
				return;
			
			var clearStoryInfo = Engine.Instance.MissionManager.GetSyncedMissionStoryMode("ClearStoryInCategoryHistory", mapInfo.Category);
			if (clearStoryInfo == null)
			{
				Debug.LogError("Couldn't find story mode info has Clear_Story_ID.");
				return;
			}

			// Requests the clear reward for the same mission whose progress
			// InvalidateStageClearReward displays.
			var missionRewardAction = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
			missionRewardAction.OnRequestToServer(clearStoryInfo.missionType, clearStoryInfo.ID);
		}
		else if (target == prevStageButton.gameObject)
		{
			SetMapInfo(prevStageMapId);
		}
		else if (target == nextStageButton.gameObject)
		{
			SetMapInfo(nextStageMapId);
		}
		else if (target == questionButton.gameObject)
		{
			Engine.Instance.UIContainer.CreateHelpDialog(
				HelpType.Help_stage,
				SubHelpType.Help_stage_1);
		}
		else if (target == ShopButton.gameObject)
		{
			OnShopCreate(0);
		}
		else if (target == InventoryButton.gameObject)
		{
			CreateInventoryDialog();
		}
		else if (target == m_extinct1StageButton.gameObject)
		{
			m_extinctTicketCount = 1;
			OnClickExtincStage();
		}
		else if (target == m_extinctTicketExtentionButton.gameObject)
		{
			OnClickTicketExtention();
		}
		else if (target == m_autoPlayStage.gameObject)
		{
			AutoPlayStage();
		}
		else if(target == m_helpExtinctStage.gameObject)
		{
			ShowHelpDaiogForExtinctStage();
		}
		else if (target == AutoClearDisableButton.gameObject)
		{
			Engine.Instance.UIContainer.CreatePassTicketNoticeDialog(null, true, false);
		}
		else if (target == AutoPlayDisableButton.gameObject)
		{
			Engine.Instance.UIContainer.CreatePassTicketNoticeDialog(null, false, false);
		}
		else if (target == m_skipCutSceneQuestionButton.gameObject)
		{
			Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_stage, SubHelpType.Help_stage_1);
		}
		else if (target == m_skipCutSceneToggle.gameObject && IsPossibleAutoPlay())
		{
			Engine.Instance.SaveSkipCutScene = !m_skipCutSceneToggle.value;
		}
	}

	/// <summary>
	/// If either recommended stat exceeds the player's stat, a warning notice comes first and its
	/// confirm continues to CheckAutoPlayPossibleCount; otherwise the count check starts at once.
	/// </summary>
	private void AutoPlayStage()
	{
		var mapInfo = MapTable.Get(m_mapId);
		if (mapInfo.RecommendInfo.RecommendOffence > Engine.Instance.Player.Stat.FinalOffenceValue
			|| mapInfo.RecommendInfo.RecommendDeffence > Engine.Instance.Player.Stat.FinalDefenceValue)
		{
			var uiContainer = Engine.Instance.UIContainer;
			uiContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.LinkedAutoPlayRecommendsCheck), CheckAutoPlayPossibleCount);
		}
		else
		{
			CheckAutoPlayPossibleCount();
		}
	}

	private void CheckAutoPlayPossibleCount()
	{
		SetAutoPlayCount();
		CreateAutoPlayPossibleCountNotice();
	}

	/// <summary>
	/// Both limits use integer division. Example: 14 tickets at a SpendTicket of 6 give 2 runs, and
	/// 9 free slots at 4 per run give 2, so the total is 2.
	/// </summary>
	private void SetAutoPlayCount()
	{
		var mapInfo = MapTable.Get(m_mapId);

		m_autoPlayPossibleTotalCount = Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE) / mapInfo.SpendTicket;

		var extraCount = (Engine.Instance.InventoryManager.TotalInventoryCount - Engine.Instance.InventoryManager.ItemCountInBag) /
						  FormulaTable.Get(FormulaDataTitle.NormalModeNeedInventoryCount).Value;
		if (m_autoPlayPossibleTotalCount > extraCount)
			m_autoPlayPossibleTotalCount = extraCount;
	}

	/// <summary>
	/// With at least one possible run, confirming the notice starts auto play; otherwise the notice
	/// has no follow-up action.
	/// </summary>
	private void CreateAutoPlayPossibleCountNotice()
	{
		var uiContainer = Engine.Instance.UIContainer;
		if (m_autoPlayPossibleTotalCount >= 1)
		{
			uiContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.LinkedAutoPlayPossibleCount), PlayAutoStage);
		}
		else
		{
			uiContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.LinkedAutoPlayPossibleCountNotHave), null);
		}
	}

	/// <summary>
	/// Sets the repeat mode before starting, so the next setData, on returning to this dialog,
	/// finds the mode active and arms the countdown.
	/// </summary>
	private void PlayAutoStage()
	{
		Engine.Instance.AutoGameMode = AutoGameMode.RepeatCurrentLevel;
		Engine.Instance.AutoGameModeLock = false;

		StartStage();
		AllButtonEnabled(false);
	}

	/// <summary>
	/// Locks or unlocks every interactive button. The extension button ignores state and depends
	/// only on whether the ticket cap has reached the table maximum. The reward button also
	/// requires a completed mission.
	/// </summary>
	private void AllButtonEnabled(bool state)
	{
		prevStageMapId = MapTable.FindPrevMapInfo(m_mapId, CombatType.Normal);
		nextStageMapId = MapTable.FindNextMapInfo(m_mapId, CombatType.Normal);
		var mapInfo = MapTable.Get(m_mapId);
		if (mapInfo == null)
			return;

		var clearStoryInfo = Engine.Instance.MissionManager.GetSyncedMissionStoryMode("ClearStoryInCategoryHistory", mapInfo.Category);

		prevStageButton.isEnabled = state && prevStageMapId != MapID.Invalid && Engine.Instance.IsOpenedMap(prevStageMapId);
		nextStageButton.isEnabled = state && nextStageMapId != MapID.Invalid && Engine.Instance.IsOpenedMap(nextStageMapId);
		startButton.isEnabled = state;
		questionButton.isEnabled = state;
		m_extinct1StageButton.isEnabled = state;
		m_autoPlayStage.isEnabled = state;
		m_extinctTicketExtentionButton.isEnabled = !(m_maxExtinctTicket >= ExpandExtinctTicketTable.GetMaxCount());
		ShopButton.isEnabled = state;
		InventoryButton.isEnabled = state;
		m_stageClearRewardGetButton.isEnabled = state && clearStoryInfo != null && !(clearStoryInfo.NowCount < clearStoryInfo.Repeat_Count);
		m_helpExtinctStage.isEnabled = state;

		stageBlessSelector.buttons[0].button.isEnabled = state;
		stageBlessSelector.buttons[1].button.isEnabled = state;
		stageBlessSelector.buttons[2].button.isEnabled = state;
		stageBlessSelector.buttons[3].button.isEnabled = state;
	}
	/// <summary>
	/// Clear level 2 is the only level that allows auto play, extinct clears and cutscene skipping.
	/// </summary>
	private bool IsPossibleAutoPlay()
	{
		return m_clearCount == 2;
	}

	/// <summary>
	/// Checks only when the engine reports a regular start. Example with a SpendTicket of 6 and one
	/// run: 5 PVE tickets fail and offer shop tab 2. With 100 slots and 4 needed, 97 items in the
	/// bag fail because 97 exceeds 96.
	/// </summary>
	private bool CanStartStage(int extinctCount = 1)
	{
		if (Engine.Instance.IsRegularStart)
		{
			var mapInfo = MapTable.Get(m_mapId);
			var needSlotCount = FormulaTable.Get(FormulaDataTitle.NormalModeNeedInventoryCount).Value;
			
			if (Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE) < mapInfo.SpendTicket * extinctCount)
			{
				Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
					UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
					UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughTicket), () => { Engine.Instance.UIContainer.CreateShopDialog(2); });

				return false;
			}
			if (Engine.Instance.InventoryManager.ItemCountInBag > Engine.Instance.InventoryManager.TotalInventoryCount - (needSlotCount * extinctCount))
			{
				// If the bag can still grow, the expansion dialog opens; otherwise a notice states
				// the needed slots. Both can lead on to the inventory dialog.
				if (IsPossibleInventoryExtention())
				{
					Engine.Instance.UIContainer.CreateExpandInventoryDialog(needSlotCount * extinctCount, CreateInventoryDialog);
				}
				else
				{
					Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
						UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
						string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughInventoryEmptyArea), needSlotCount * extinctCount), CreateInventoryDialog);
				}

				return false;
			}
		}
		return true;
	}

	private bool IsPossibleInventoryExtention()
	{
		// Largest reachable bag size: the default count plus the maximum expansions times the
		// slots each adds. Example: 50 + 5 × 10 = 100.
		int maxInventoryCount = (FormulaTable.Get(FormulaDataTitle.Default_Inventory_Count).Value +
								(FormulaTable.Get(FormulaDataTitle.Max_Inventory_Expansion_Count).Value *
									FormulaTable.Get(FormulaDataTitle.Inventory_Add_Count).Value));
		return Engine.Instance.InventoryManager.TotalInventoryCount < maxInventoryCount;
	}

	/// <summary>
	/// Re-runs CanStartStage because the countdown and the screen-block callback reach this method
	/// without the button's check.
	/// </summary>
	protected void StartStage()
	{
		if (!CanStartStage())
			return;

		if(IsPossibleAutoPlay())
			Engine.Instance.SaveSkipCutScene = m_skipCutSceneToggle.value;

		// Cutscenes are skipped only when the toggle is on and the map allows auto play.
		Engine.Instance.SkipCutScene = m_skipCutSceneToggle.value && IsPossibleAutoPlay();
		// The four blessing choices are backed up so Invalidate can restore them the next time the
		// dialog opens.
		for (int i = 0; i < 4; i++)
		{
			Engine.Instance.BackupedStageBlessEnableArray[i] = stageBlessSelector.IsSelected(i);
		}
		CreateRoomStartEvent(stageBlessSelector.IsSelected(0), stageBlessSelector.IsSelected(1), stageBlessSelector.IsSelected(2), stageBlessSelector.IsSelected(3), m_mapId);
	}

	private void CreateRoomStartEvent(bool bless1, bool bless2, bool bless3, bool bless4, MapID stageindex)
	{
		Engine.Instance.SetStageBlessEnable(bless1, bless2, bless3, bless4, CombatType.Normal);
		Engine.Instance.LoadCombatLevel(stageindex);
	}

	#region Ani
	/// <summary>
	/// Called through Engine.OnLoadLevelSuccessd; copies the ticket cost text, such as "x6", into
	/// the spend effect and shows it.
	/// </summary>
	protected void StartTicketButtonAni()
	{
		startConsumeEffectLabel.text = startButtonTicketData.text;
		startConsumeEffect.SetActive(true);
	}
	#endregion
	#region Set


	/// <summary>
	/// Order: tooltip disposed, the caller's end callback run, then the fade-out.
	/// </summary>
	public virtual void DialogClose()
	{
		if (m_toolTip != null)
			m_toolTip.DisposeDialog();
		if (endEvent != null)
			endEvent();
		fadeOutEffect();
	}
	#endregion

	// 방생성창에 섬멸권 에 관련된 UI 추가
	private void SetExtinctTicketInfo()
	{
		bool isMax = m_maxExtinctTicket >= ExpandExtinctTicketTable.GetMaxCount();
		m_extinctTicketExtentionButton.isEnabled = !isMax;

		m_extinctOwnTicketCountLabel.text = m_remainExtinctTicket + "/" + m_maxExtinctTicket;

		// Fraction of the ticket cap that remains, such as 3/5 = 0.6.
		m_extinctStageProgressBar.value = (float)m_remainExtinctTicket / (float)m_maxExtinctTicket;

		string type = string.Empty;
		string value = string.Empty;
		if (m_remainExtinctTicket < 1)
		{
			AccumulatedExtinctInfo info = AccumulatedExtinctTable.GetInfo(m_accumulatedExtinctGemIndex + 1);
			if (info != null)
			{
				m_productTypeForExtinctStage = info.PurchaseType;
				m_priceForExtinctStage = info.Vlaue;
				value = "x" + info.Vlaue;
				type = info.PurchaseType == ProductType.Gem ? "GemIcon" : "GoldIcon";
			}
			else
			{
				// If neither entry exists, the sprite and label get empty strings and the stored
				// price fields keep their previous values.
				AccumulatedExtinctInfo lastInfo = AccumulatedExtinctTable.GetLastInfo();
				if (lastInfo != null)
				{
					m_productTypeForExtinctStage = lastInfo.PurchaseType;
					m_priceForExtinctStage = lastInfo.Vlaue;
					value = "x" + lastInfo.Vlaue;
					type = lastInfo.PurchaseType == ProductType.Gem ? "GemIcon" : "GoldIcon";
				}
			}
		}
		else
		{
			type = "pass_ticket";
			value = "x" + 1;
		}

		m_extinctTicketIconSprite.spriteName = type;
		m_extinctStageNeedTicketLabel.text = value;
	}

	/// <summary>
	/// Order of gates: inventory and ticket checks first, then the paid-entry confirmation when no
	/// tickets remain, then the request.
	/// </summary>
	private void OnClickExtincStage()
	{
		m_extinctResultDatas.Clear();
		if(!CanStartExtinctStage(m_extinctTicketCount))
			return;

		if(!IsCheckExtinctStageByGem())
			return;

		SendExtinctStage();
	}

	// 오토플레이 안내 메세지창을 한번도 본 적이 없다면 여기에 검사해도 된다
	private bool IsShowFirstExtincStageNotice()
	{
		if (LocalDataContainer.AutoClearNoticeShowState == true)
			return false;

		LocalDataContainer.AutoClearNoticeShowState = true;
		LocalDataContainer.SaveData();

		Engine.Instance.UIContainer.CreatePassTicketNoticeDialog(OnClickExtincStage, true, false);

		return true;
	}

	/// <summary>
	/// Returns true when a ticket is available. Otherwise it opens a purchase prompt priced from
	/// SetExtinctTicketInfo whose confirm runs CheckOwnTicket, and returns false so the caller
	/// stops.
	/// </summary>
	private bool IsCheckExtinctStageByGem()
	{
		if (m_remainExtinctTicket > 0)
			return true;

		Engine.Instance.UIContainer.CreatePurchaseDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughExtincTicket) + "\n" +
				string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.EnterUsingGam), m_priceForExtinctStage),
				m_priceForExtinctStage, m_productTypeForExtinctStage, CheckOwnTicket);
		return false;
	}

	/// <summary>
	/// Checks gem or gold, whichever the price uses, and shows a not-enough-goods dialog instead of
	/// sending when the price exceeds the amount owned.
	/// </summary>
	private void CheckOwnTicket()
	{

		var ownGoodsCount = m_productTypeForExtinctStage == ProductType.Gem ?
			Engine.Instance.InventoryManager.CurrentGem.RawValue : Engine.Instance.InventoryManager.CurrentGold.RawValue;

		if (m_priceForExtinctStage > ownGoodsCount)
		{
			PurchaseType purchaseType = m_productTypeForExtinctStage == ProductType.Gem ? PurchaseType.Gem : PurchaseType.Gold;
			Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, purchaseType, m_priceForExtinctStage, null);
		}
		else
		{
			SendExtinctStage();
		}
	}

	private void OnClickTicketExtention()
	{
		Util.DevLog("섬멸권 최대치 확장 버튼 클릭");
		Engine.Instance.UIContainer.CreatePassTicketBuyDialog(m_maxExtinctTicket, SendExtinctTicketAdd);
	}

	/// <summary>
	/// Copies the player's current defence, offence and max HP into the engine's PlayerOld fields
	/// before the response changes them.
	/// </summary>
	private void SendExtinctStage()
	{
		Engine.Instance.UIContainer.BlockScreen(false, 2.0f);
		
		Engine.Instance.PlayerOldFinalDefenceValue = Engine.Instance.Player.Stat.FinalDefenceValue;
		Engine.Instance.PlayerOldFinalOffenceValue = Engine.Instance.Player.Stat.FinalOffenceValue;
		Engine.Instance.PlayerOldTotalMaxHpValue = Engine.Instance.Player.Stat.TotalMaxHp.Int;

		// 0 spends a ticket and 1 pays with currency. It is recomputed on each chained request
		// from the updated remaining count.
		int isCash = m_remainExtinctTicket > 0 ? 0 : 1;
		ExtinctStageRequestPacket packet = new ExtinctStageRequestPacket(m_mapId, isCash);
		var boomerang = new PacketBoomerangForGameServer<ExtinctStageRequestPacket, ExtinctStageConfirmPacket>(packet, "ConnectionFail", "NoResponse", "Fail");
		StartCoroutine(boomerang.Go(this, OnExtinctStageEnd, true, OnExtinctStageFail));
	}

	/// <summary>
	/// A failed result only logs and clears the dimmer. A success applies the server's ticket
	/// counts, currencies, items and stack items, then stores the packet. While fewer results than
	/// m_extinctTicketCount exist, another request is sent. Example: with a count of 3, three
	/// responses are gathered before the reward dialog opens.
	/// </summary>
	private void OnExtinctStageEnd(ExtinctStageConfirmPacket packet)
	{
		Util.DevLogFormat("OnExtinctStageEnd : {0} ({1}/{2})", packet.ID.ToString(), packet.ExtinctTicketCount, packet.ExtinctMaxTicketCount);
		if (packet.IsSuccess == false)
		{
			Util.DevLogFormat("Result : {0}", packet.Result);
			Engine.Instance.UIContainer.DisableDimmer();
			return;
		}

		m_remainExtinctTicket = packet.ExtinctTicketCount;
		m_maxExtinctTicket = packet.ExtinctMaxTicketCount;
		m_accumulatedExtinctGemIndex = packet.AccumulatedGemUseCount;
		
		Engine.Instance.InventoryManager.CurrentGem = packet.Gem;
		Engine.Instance.InventoryManager.CurrentGold = packet.Gold;
		Engine.Instance.InventoryManager.AddOrAppendItem(packet.Items);
		Engine.Instance.InventoryManager.CurrentSP = packet.SkillPoint;

		foreach (var item in packet.StackItems)
		{
			Engine.Instance.InventoryManager.RefreshStackItem(item.StackItemTableID, item.Count);
		}

		RefreshSystemEnv(packet);
		m_extinctResultDatas.Add(packet);

		if (m_extinctResultDatas.Count < m_extinctTicketCount)
			SendExtinctStage();
		else
		{
			Engine.Instance.UIContainer.CreatePassRewardDialog(m_extinctTicketCount, m_extinctResultDatas.ToArray(), CheckBetterEquip);
			SetExtinctTicketInfo();
		}

		// A mission refresh is requested after every successful response, not just the last one.
		RequestMissionUpdate();

		Engine.Instance.UIContainer.DisableDimmer();
	}

	private void OnExtinctStageFail(PacketBoomerangResult result)
	{
		Engine.Instance.UIContainer.DisableDimmer();
		Util.DevLogFormat("OnExtinctStageFail : {0}", result.ToString());
	}

	/// <summary>
	/// Disposes the active stage-bless handles, records the old level and exp, then applies the
	/// level, exp, PVE ticket count and timer, rest time and potion stack from the packet.
	/// </summary>
	private static void RefreshSystemEnv(ExtinctStageConfirmPacket packet)
	{
		if (Engine.Instance.StageBlessOptionHandleArray != null)
		{
			for (int i = 0; i < Engine.Instance.StageBlessOptionHandleArray.Count; i++)
				Engine.Instance.StageBlessOptionHandleArray[i].Dispose();
		}

		Engine.Instance.PlayerOldLevel = Engine.Instance.PlayerInfo.Level;
		Engine.Instance.PlayerOldExp = Engine.Instance.PlayerInfo.Exp;

		var info = new UserTicketInfo();
		info.UserTicketType = UserTicketType.PVE;
		info.TicketCount = packet.NormalTicketCount;
		info.RemainSec = packet.NormalTicketRemainSec;

		Engine.Instance.SetCreatureLevelExp(packet.Level, packet.Exp);
		Engine.Instance.Player.Stat.DecideLevelAndExp(packet.Level, packet.Exp);
		Engine.Instance.TicketManager.Set(info.UserTicketType, info);		// 디비에 유저 계정정보 저장
		if(packet.IsSuccess == true)
			Engine.Instance.RestManager.RestTime = packet.RestSeconds;

		Engine.Instance.InventoryManager.RefreshStackItem(packet.PotionStackItem.StackItemTableID, packet.PotionStackItem.Count);		// 포션 스택정보 서버에 남아있는 갯수로 저장
	}

	/// <summary>
	/// CanStartStage already checks IsRegularStart itself; this passes the run count so tickets and
	/// slots are multiplied by it.
	/// </summary>
	private bool CanStartExtinctStage(int extinctCount)
	{
		if (Engine.Instance.IsRegularStart)
		{
			if (CanStartStage(extinctCount) == false)
				return false;
		}

		return true;
	}

	/// <summary>
	/// The id comes from the pass-ticket buy dialog opened by OnClickTicketExtention.
	/// </summary>
	private void SendExtinctTicketAdd(int id)
	{
		ExtinctTicketAddRequestPacket packet = new ExtinctTicketAddRequestPacket(id);
		var boomerang = new PacketBoomerangForGameServer<ExtinctTicketAddRequestPacket, ExtinctTicketAddConfirmPacket>(packet, "ConnectionFail", "NoResponse", "Fail");
		StartCoroutine(boomerang.Go(this, OnExtinctTicketAddEnd, true, OnExtinctTicketAddFail));
	}

	/// <summary>
	/// On success, applies the server's remaining gem, gold and ticket counts and redraws the
	/// ticket section; on failure it only logs.
	/// </summary>
	private void OnExtinctTicketAddEnd(ExtinctTicketAddConfirmPacket packet)
	{
		Util.DevLogFormat("OnExtinctTicketAddEnd : {0} ({1}/{2})", packet.ID.ToString(), packet.RemainTicketCount, packet.MaxTicketCount);
		if (packet.IsSuccess == false)
		{
			Util.DevLogFormat("Result : {0}", packet.Result);
			return;
		}

		Engine.Instance.InventoryManager.CurrentGem = packet.RemainGem;
		Engine.Instance.InventoryManager.CurrentGold = packet.RemainGold;
		m_remainExtinctTicket = packet.RemainTicketCount;
		m_maxExtinctTicket = packet.MaxTicketCount;

		SetExtinctTicketInfo();
	}

	private void OnExtinctTicketAddFail(PacketBoomerangResult result)
	{
		Util.DevLogFormat("OnExtinctTicketAddFail : {0}", result.ToString());
	}

	private void ShowHelpDaiogForExtinctStage()
	{
		var helpType = HelpType.Help_stage;
		var subHelpType = SubHelpType.Help_stage_4;

		Engine.Instance.UIContainer.CreateHelpDialog(helpType, subHelpType);
	}

	public void RequestMissionUpdate()
	{
		var packet = new MissionStatusUpdateRequestPacket();
		var boomerang = new PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket>(packet);
		StartCoroutine(boomerang.Go(this, OnMissionStatusUpdateConfirmPacket));		
	}

	#region 정수 123 함수
	/// <summary>
	/// Merges the server's updated missions into MissionManager.
	/// </summary>
	private void OnMissionStatusUpdateConfirmPacket(MissionStatusUpdateConfirmPacket packet)
	{
		MissionSyncData[] updataMissionData = packet.UpdatedMissions;
		Engine.Instance.MissionManager.AppendOrRefreshSyncData(updataMissionData);
	}
	#endregion


	private void CheckBetterEquip()
	{
		ShowBetterEquipItem();
	}

	public void ShowBetterEquipItem()
	{
		Engine.Instance.BetterEquipedItemManager.CheckBetterEquip();
	}

	/// <summary>
	/// Rebuilds the reward slots only when the map has changed, and returns whether the map has an
	/// elite reward entry even when nothing was rebuilt.
	/// </summary>
	private bool MakeRewardData()
	{
		bool isEliteMap = false;

		var mapEliteStageInfo = EliteStageTable.Get(m_mapId);

		if (m_mapId != m_changedMapID)
		{
			if (mapEliteStageInfo != null)
				setInventoryData(mapEliteStageInfo.RewardDatas);

			m_changedMapID = m_mapId;
		}

		if (mapEliteStageInfo != null)
		{
			isEliteMap = true;
		}

		return isEliteMap;
	}


	/// <summary>
	/// 스크롤뷰가 보여주는 데이터들의 리스트와 리스트의 크기를 설정한다
	/// </summary>
	/// <param name="_arguments"> 스크롤 뷰에 보여줄 장비 슬롯들 / 보여줄 리스트 크기</param>
	public virtual void setInventoryData(GachaData[] _arguments)
	{
		DestroyRenderer();

		_scrollViewGrid.transform.DetachChildren();

		for (int i = 0; i < _arguments.Length; i++) // 아직은 대부분의 경우에서 장비 수량이 적기 때문에 이렇게 처리.
		{
			GachaData data = _arguments[i];
			GachaData newData = new GachaData();

			if (data.gachaType == GachaType.Item)
			{
				if (data.itemGroupIndex == -1)
					continue;

				int itemID = ItemGroupTable.Get(data.itemGroupIndex, Engine.Instance.PlayerInfo.ClassID);
				ItemInfo iinfo = ItemTable.GetItemInfo(new ItemTableID(itemID));
				newData.gachaType = GachaType.Item;
				newData.itemGrade = iinfo.Grade;
				newData.iconURL = iinfo.IconID;
				newData.number = itemID;
				newData.itemInfo = iinfo;
			}

			InventoryEquipSlot slot = RendererInstantiate(i);
			// An Item entry is drawn as the item its group gives the player's class; other entries
			// as they are.
			slot.SetData(newData.gachaType == GachaType.Item ? newData : data, UIStringDatas.StringData.EOF, CreateToolTip);

			listRenderers.Add(slot);
		}

		OnSortRenderer();
	}

	/// <summary>
	/// Tooltip text comes from the item name, or from a currency label followed by the amount. Any
	/// other type leaves it empty, and ToolTipCreater then shows nothing.
	/// </summary>
	private void CreateToolTip(GachaData data, Transform transform)
	{
		string toolTip = string.Empty;
		switch (data.gachaType)
		{
			case GachaType.Item: toolTip = data.itemInfo.Name; break;
			case GachaType.Stack_Item: toolTip = data.stackItemInfo.Name; break;
			case GachaType.HonorPoint: toolTip = UIStringDatas.GetStringData(UIStringDatas.StringData.HonorPoint) + " " + data.number; break;
			case GachaType.Gold: toolTip = UIStringDatas.GetStringData(UIStringDatas.StringData.Gold) + " " + data.number; break;
			case GachaType.Gem: toolTip = UIStringDatas.GetStringData(UIStringDatas.StringData.Gem) + " " + data.number; break;
		}

		ToolTipCreater(transform, toolTip);
	}

	private void ToolTipCreater(Transform target, string toolTipData)
	{
		if (string.IsNullOrEmpty(toolTipData))
			return;

		// 해상도가 변경될 경우, 화면상 X좌표 계산이 달라지기 때문에, xRate를 곱해서 가로 해상도 변경 시에도 X좌표가 맞게 한다.

		float tempX = target.position.x * ((float)UICameraSingleton.Camera.pixelHeight / (float)UICameraSingleton.Camera.pixelWidth);
		float tempY = target.position.y * ((float)UICameraSingleton.Camera.pixelHeight / (float)UICameraSingleton.Camera.pixelWidth);
		int legacyWidth = Engine.Instance.UIRoot.GetComponent<UIRoot>().manualWidth / 2;
		int tooltipX = (int)(legacyWidth * tempX);
		int tooltipY = (int)(legacyWidth * tempY) + 50;

		m_toolTip = Engine.Instance.UIContainer.CreateTooltipRenderer(toolTipData, tooltipX, tooltipY, false, false, 3);
		// Drawn one level above the scroll panel so the tooltip covers the reward slots.
		m_toolTip.SetPanelDepth(_ScrollViewPanel.depth + 1);
	}

	/// <summary>
	/// 장비 슬롯 UI를 생성한다.
	/// </summary>
	/// <param name="value">현재 장비 슬롯의 인덱스</param>
	public InventoryEquipSlot RendererInstantiate(int value)
	{
		var renderer = Instantiate(_inventoryEquipSlot) as InventoryEquipSlot;	// 장비 슬롯 UI 생성
		listRenderers.Add(renderer);
		renderer.transform.parent = _scrollViewGrid.transform;
		renderer.transform.localScale = Vector3.one;
		renderer.gameObject.AddComponent<UIDragScrollView>();
		return renderer;
	}

	/// <summary>
	/// Zero-pads to three digits, so index 7 gives "EliteStageRewards007".
	/// </summary>
	protected static string GetRendererName(int i)
	{
		return string.Format("EliteStageRewards{0:000}", i);
	}

	/// <summary>
	/// Renames from startIndex onward to match each slot's position in listRenderers.
	/// </summary>
	protected virtual void Renaming(int startIndex)
	{
		for (int i = startIndex; i < listRenderers.Count; i++)
		{
			listRenderers[i].name = GetRendererName(i);
		}
	}

	protected virtual void OnSortRenderer()
	{
		Renaming(0);
		scrollViewpositionReset();
	}

	/// <summary>
	/// 스크롤뷰 내부의 장비 슬롯들을 제거
	/// </summary>
	public void DestroyRenderer()
	{
		scrollViewpositionReset();

		for (int i = 0; i < listRenderers.Count; i++)
		{
			InventoryEquipSlot go = listRenderers[i];
			go.Dispose();
		}

		listRenderers.Clear();
	}

	/// <summary>
	/// Fetches the scroll view lazily and repositions the grid. When type is true it also sets the
	/// drag amount to 0,0, returning the view to its start.
	/// </summary>
	public void scrollViewpositionReset(bool type = false)
	{
		if (m_scrollView == null)
		{
			m_scrollView = _ScrollViewPanel.GetComponent<UIScrollView>();
		}
		_scrollViewGrid.Reposition();
		_scrollViewGrid.repositionNow = true;
		if (type)
		{
			m_scrollView.SetDragAmount(0, 0, false);
		}
	}

	/// <summary>
	/// Disposes any open tooltip before the base disposal.
	/// </summary>
	public override void DisposeDialog()
	{
		if (m_toolTip != null)
			m_toolTip.DisposeDialog();
		base.DisposeDialog();
	}
	/// <summary>
	/// Invalidate runs as the download dialog's callback, so the start and download buttons reflect
	/// the new install state.
	/// </summary>
	public void DivisionDownload()
	{
		Engine.Instance.UIContainer.CreateDivisionDownloadDialog(Invalidate);
	}
}
