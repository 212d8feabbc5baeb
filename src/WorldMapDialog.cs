/*
 * Shows one world-map category at a time, with its dungeon icons, arrow navigation, quest button
 * and star-reward progress. Start builds clear-level and unlock lookups from the engine's map
 * clear records and groups map table entries by category. It then clamps the stored category into
 * the current level's start/end range and calls setWorldMapNumber, the central refresh that
 * rebuilds every per-category element. The arrows and the level toggle update the shared
 * WorldMapCategorySelector.NowShowType through SetMapDisplayData before calling setWorldMapNumber
 * again, and mission updates re-run the quest and star-reward refreshes while the dialog is
 * enabled. Two small data holders are declared at the end.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldMapDialog : DialogComponent
{
	/// <summary>
	/// Instantiated once by CheckMapLevelToggleMake, and only when the player is at guardian level
	/// and the category's level limit is at least 1.
	/// </summary>
	[SerializeField]
	private WorldmapLevelSelectToggle m_worldmapLevelChoiceTogglePrefab;

	public WorldMapDisplayType WorldMapCategoryType
	{
		get;
		set;
	}

	/// <summary>
	/// Renderers for the category now on screen; refreshDungeonRenderers disposes them and nulls
	/// this field, and setDungeonData then assigns a new list.
	/// </summary>
	public List<WorldMapDungeonRenderer> DungeonRendererArray = new List<WorldMapDungeonRenderer>();
	/// <summary>
	/// Keyed by category MapInfoKey and filled by GetMapTableData; GetMapRendererDataArray indexes
	/// it directly, so a key that was never added throws KeyNotFoundException.
	/// </summary>
	public Dictionary<MapInfoKey, List<MapTable.MapInfo>> WorldMapDungeonRendererDataArrays = new Dictionary<MapInfoKey, List<MapTable.MapInfo>>();

	/// <summary>
	/// Holds every MapID named in NextUnLockMapIds of a cleared map, each with the value true;
	/// MapEnabledChecker only tests whether a key is present.
	/// </summary>
	public Dictionary<MapID, bool> m_mapUnLockList = new Dictionary<MapID, bool>();

	/// <summary>
	/// Key sent with the star reward request; its ID is reset to Invalid on every star-reward
	/// refresh and set only when a COMPLETE mission is found, and Invalid leaves the reward button
	/// disabled.
	/// </summary>
	private MissionInfoKey m_starRewardsRequestMissionInfoKey = new MissionInfoKey
	{
		MissionType = MissionType.MISSION_TYPE_STORY_MODE,
		ID = MissionTableID.Invalid
	};

	public const int m_categoryTotalClearCount = 30;

	public UILabel m_earnedStarStatusTitleLabel;
	public UILabel m_earnedStarStatusLabel;
	public UILabel m_starRewardsButtonLabel;
	public UILabel m_normalStageLabel;
	public UILabel m_bossStageLabel;
	public UILabel m_raidStageLabel;
	public UILabel m_questButtonLabel;

	public UIButton m_starRewardsInfoBtn;
	public UIButton m_starRewardsButton;
	public GameObject m_starRewardsButtonEffect;
	public UILabel m_starRewardsButtonCompletedLabel;
	public UISprite m_starRewardsIconContainer;
	public UITextureLoaderFromAssetBundle m_starRewardsIconSprite;
	public UILabel m_starRewardsTitleLabel;
	public UILabel m_starRewardsValueLabel;

	public UIButton m_questButton;
	public GameObject m_questButtonBadge;
	public GameObject m_questCompleteObject;
	public UILabel m_questCompleteLabel;

	public UIButton m_leftButton;
	public UIButton m_rightButton;

	public UILabel m_shopButtonLabel;
	public UILabel m_inventoryButtonLabel;
	public UILabel m_skillButtonLabel;
	public UILabel m_skillCountLabel;
	public GameObject m_skillCountIcon;

	public UIButton m_shopButton;
	public UIButton m_inventoryButton;
	public UIButton m_skillButton;
	public UIButton m_worldMapButton;

	public GameObject m_inventoryNewBadge;
	public GameObject m_skillNewBadge;

	public GameObject _ModalButtonBG;

	public WorldMapDungeonRenderer _WorldMapRenderer;

	public EliteBossLevelChoiceDialog _eliteBossLevelChoiceDialog;

	public UIProgressBar m_starRewardsClearProgress;
	public UITextureLoaderFromAssetBundle m_worldmapBackgroundTexture;

	public TopGoodsBar m_topGoodsBarPrefeb;

	/// <summary>
	/// Display data read from WorldMapCategorySelector.NowShowType in Start and setWorldMapNumber;
	/// its StartIndex, EndIndex and ClearIndex arrays are indexed by MapInfoKey.MapLevel.
	/// </summary>
	private WorldMapCategorySelector.WorldMapData m_worldmapData;
	private WorldmapLevelSelectToggle m_worldMapLevelChoice;

	//UI가 바뀌면 고쳐야되는 좌표값.
	[SerializeField]
	private Vector3 m_levelChoicePrefabPosition;

	/// <summary>
	/// Built in Start from Engine.Instance.MapClearInfos with Dictionary.Add, so a MapID repeated
	/// in that array throws.
	/// </summary>
	public Dictionary<MapID, MapClearLevel> m_worldMapClearInfos;

	/// <summary>
	/// Set in Start before GetMapTableData reads it.
	/// </summary>
	private MapInfoKey[] mapCategoryIndices;

	public UILabel[] m_starRewardsStepLabels;
	public Color m_starRewardsLabelTextColor;

	/// <summary>
	/// Category index on screen; moveWorldMap steps from it and InvalidateQuestButton loads quests
	/// for it.
	/// </summary>
	private int nowMapIndex;

	/// <summary>
	/// Callbacks assigned by the owner. ShowStarRewardsDialogDelegate, OnCreateInventory and
	/// ShowQuestDialog are invoked directly from button clicks, so they must be set before those
	/// buttons are used.
	/// </summary>
	public Action OnInfinityTowerAction;
	public Action<MapID> OnSpecialModeButtonAction;
	public Action OnAbyssDungeonAction;
	public Action OnRankingPVPAction;
	public Action<bool> ShowSystemDialog;
	public Action<int> ShowShopDialog;
	public Action<int,int,int> ShowQuestDialog;
	public Action<Action> OnCreateInventory;

	public Action<MapInfoKey> ShowStarRewardsDialogDelegate;

	private TopGoodsBar m_topGoodsBar;

	/// <summary>
	/// A condition value of 0 means the category has no star missions and yields an empty array,
	/// which InvalidateStarRewardsInfo turns into a warning and an early return.
	/// </summary>
	private static MissionStoryModeInfo[] GetSyncedMissionStoryModeInfos(MapInfoKey worldMapCategory)
	{
		var storyModeConditionInfo = MissionTable.GetStoryModeConditionInfo(worldMapCategory.Category);

		if (storyModeConditionInfo.Value == 0)
			return new MissionStoryModeInfo[] { };

		// 스토리 모드에서 유효한 서버 컨텐츠 데이터가 지정하는 방식 변경.
		var missionStoryModeInfos = Engine.Instance.MissionManager.GetSyncedMissionStoryModes(storyModeConditionInfo.Key);

		return missionStoryModeInfos;
	}

	/// <summary>
	/// Creates the top goods bar once, with its close action wired to OnCloseEvent (fade out) and
	/// its shop action to CreateShopDialog.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		if (m_topGoodsBar == null)
		{
			m_topGoodsBar = UnityEngine.Object.Instantiate(m_topGoodsBarPrefeb) as TopGoodsBar;
			m_topGoodsBar.transform.parent = transform;
			m_topGoodsBar.transform.localScale = Vector3.one;

			m_topGoodsBar.SetData(string.Empty, OnCloseEvent,
								  (x) => CreateShopDialog(x),
															null,
															TopGoodsBarType.NormalType);
		}

		// A local formula value of 0 hides the world map button, so its click branch in
		// OnButtonClick cannot be reached.
		if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Subjugation_WorldMapButton).Value == 0)
			m_worldMapButton.gameObject.SetActive(false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Both handlers are removed in OnDisable, so a disabled dialog does not refresh, and
		// re-enabling does not add duplicate subscriptions.
		Engine.Instance.MissionManager.OnMissionsUpdated += InvalidateStarRewardsInfo;
		Engine.Instance.MissionManager.OnMissionsUpdated += InvalidateQuestButton;
	}

	protected override void OnDisable()
	{
		Engine.Instance.MissionManager.OnMissionsUpdated -= InvalidateQuestButton;
		Engine.Instance.MissionManager.OnMissionsUpdated -= InvalidateStarRewardsInfo;

		base.OnDisable();
	}

	/// <summary>
	/// Polled every frame: the new-item badge and the skill point count. The icon shows only when
	/// SP is above 0, and the label is written only while the icon is visible.
	/// </summary>
	private void Update()
	{
		SetNewInventoryMark();

		m_skillCountIcon.SetActive(Engine.Instance.InventoryManager.CurrentSP > 0);
		if (m_skillCountIcon.activeSelf)
			m_skillCountLabel.text = Engine.Instance.InventoryManager.CurrentSP.ToString();
	}

	protected override void FadeInFinished()
	{
		base.FadeInFinished();

		// Switched off once fade-in ends; fadeOutEffect and DisposeImplement switch it back on, so
		// the mask is restored whether the dialog fades out or is disposed.
		Engine.CullingMask(false);
	}

	public override void fadeOutEffect(float delayTime = 0)
	{
		Engine.CullingMask(true);

		base.fadeOutEffect(delayTime);
	}

	/// <summary>
	/// Order matters: the category is written into the key before the toggle check and the table
	/// lookup, nowMapIndex is set before InvalidateQuestButton reads it, and star rewards come
	/// last. Example: StartIndex[lv]=5 and EndIndex[lv]=9; index 5 hides the left arrow and shows
	/// the right one.
	/// </summary>
	public void setWorldMapNumber(int index)
	{
		WorldMapCategoryType = WorldMapCategorySelector.NowShowType.MapDisplayType;
		m_worldmapData = WorldMapCategorySelector.NowShowType;

		m_worldmapData.MapInfoKey.Category = index;
		CheckMapLevelToggleMake();

		if (m_worldMapLevelChoice != null)
		{
			// Depth five above this dialog's panel so the toggle draws over it.
			m_worldMapLevelChoice.SetData(transform.GetComponent<UIPanel>().depth + 5, m_worldmapData.CategoryLevelLimit, LevelChangeFunction);
		}

		if (m_topGoodsBar != null)
			m_topGoodsBar.SetData(UIUnitConverter.GetMapCategoryName(index, WorldMapCategoryType));

		int mapLv = m_worldmapData.MapInfoKey.MapLevel;

		if (index == m_worldmapData.StartIndex[mapLv])
		{
			m_leftButton.gameObject.SetActive(false);
		}
		else
		{
			m_leftButton.gameObject.SetActive(true);
		}


		if (index == m_worldmapData.EndIndex[mapLv])
		{
			m_rightButton.gameObject.SetActive(false);
		}
		else
		{
			m_rightButton.gameObject.SetActive(true);
		}

		// The lookup uses the updated category with the current MapLevel, and that key must be one
		// GetMapTableData added.
		var stageTable = GetMapRendererDataArray(m_worldmapData.MapInfoKey);

		setDungeonData(stageTable.ToArray(), index);

		if (m_worldMapLevelChoice != null)
			m_worldMapLevelChoice.SelectedToggleIndex = mapLv;

		nowMapIndex = index;

		// The background array is indexed relative to the level's start: index 7 with StartIndex 5
		// picks element 2.
		string wBackgroundName = Engine.Instance.DataManager.WorldmapDatas.GetMapBackgroundArray(WorldMapCategoryType)[index - m_worldmapData.StartIndex[m_worldmapData.MapInfoKey.MapLevel]];

		m_worldmapBackgroundTexture.SetTextureName(wBackgroundName);

		// The quest button is enabled only up to the level's ClearIndex: with ClearIndex 6, index
		// 6 is enabled and index 7 is not.
		m_questButton.isEnabled = !(index > WorldMapCategorySelector.NowShowType.ClearIndex[m_worldmapData.MapInfoKey.MapLevel]);

		int showCategory = WorldMapCategorySelector.CategoryToDisplayInt(m_worldmapData.MapInfoKey.Category);
		m_questButtonLabel.text = showCategory + UIStringDatas.GetStringData(UIStringDatas.StringData.QuestNumber);
		InvalidateQuestButton();

		m_worldmapData.MapInfoKey.Category = index;

		// Reads NowShowType rather than m_worldmapData, so callers that change the category update
		// the selector first.
		InvalidateStarRewardsInfo();
	}

	/// <summary>
	/// At MapLevel above 0, gives the 1-based position inside the level (Category 12 with
	/// StartIndex 10 gives 3); at level 0, gives the raw category.
	/// </summary>
	private int CheckDisplayName(WorldMapCategorySelector.WorldMapData data)
	{
		int showIndex = -1;
		if (data.MapInfoKey.MapLevel > 0)
		{
			showIndex = data.MapInfoKey.Category - data.StartIndex[data.MapInfoKey.MapLevel] + 1;
		}
		else
		{
			showIndex = data.MapInfoKey.Category;
		}

		return showIndex;
	}

	/// <summary>
	/// Does nothing unless the player is at guardian level and the prefab is assigned. With
	/// CategoryLevelLimit of at least 1, it creates the toggle once at 0.9 scale and the serialized
	/// position; below 1, it disposes an existing toggle.
	/// </summary>
	private void CheckMapLevelToggleMake()
	{
		if (!Engine.Instance.PlayerInfo.Level.IsGuardianLevel())
		{
			return;
		}

		if (m_worldmapLevelChoiceTogglePrefab == null)
		{
			return;
		}

		if (m_worldMapLevelChoice == null && m_worldmapData.CategoryLevelLimit >= 1)
		{
			m_worldMapLevelChoice = Instantiate(m_worldmapLevelChoiceTogglePrefab) as WorldmapLevelSelectToggle;
			m_worldMapLevelChoice.transform.parent = this.transform;
			m_worldMapLevelChoice.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			m_worldMapLevelChoice.transform.localPosition = m_levelChoicePrefabPosition;
		}

		if (m_worldmapData.CategoryLevelLimit >= 1)
		{
			return;
		}


		if (m_worldMapLevelChoice != null)
		{
			m_worldMapLevelChoice.Dispose();
		}
		
	}

	/// <summary>
	/// Skipped when ShowQuestDialog is unset. The badge shows if any quest is COMPLETE, and the
	/// complete marker shows only if every quest is COMPLETE_REWARD; with no quests, the badge is
	/// off and the marker is on.
	/// </summary>
	private void InvalidateQuestButton()
	{
		if (ShowQuestDialog == null)
			return;

		bool isCompleteQuest = false;
		bool isCompleteAllQuest = true;

		//카테고리로 리스트를 불러옴
		var questsList = Engine.Instance.MissionManager.GetMissionQuestBookInfos(nowMapIndex);
		for (int i = 0; i < questsList.Length; i++)
		{
			//퀘스트가 완료된 True Now
			if (questsList[i].QuestState == (int)MissionQuest.MissionQeustBookEnded.COMPLETE)
			{
				isCompleteQuest = true;
			}

			//퀘스트가 보상이 완료된 True Now
			if (questsList[i].QuestState != (int)MissionQuest.MissionQeustBookEnded.COMPLETE_REWARD)
			{
				isCompleteAllQuest = false;
			}

		}

		m_questButtonBadge.SetActive(isCompleteQuest);
		m_questCompleteObject.SetActive(isCompleteAllQuest);
	}

	/// <summary>
	/// Walks the missions in order and displays the first ONGOING or COMPLETE step, dimming every
	/// step before it. Only a COMPLETE step sets the request key. Example: states [claimed,
	/// COMPLETE, ONGOING] show step 1, dim label 0 and enable the button. If no step matches, the
	/// last one is shown dimmed and the completed label replaces the button.
	/// </summary>
	private void InvalidateStarRewardsInfo()
	{
		// 데이터가 어느 정도 지난 시점에 보여지는 것이 이상해 보이지만 동기화 되지 않아 에러가 남.
		var curMap = WorldMapCategorySelector.NowShowType.MapInfoKey;
		var syncedMissionStoryModes = GetSyncedMissionStoryModeInfos(curMap);

		if (syncedMissionStoryModes.Length == 0)
		{
			Debug.LogWarning("No missions in category: " + curMap);
		}

		int maxStarConditionValue = 0;

		int starShowIndex = syncedMissionStoryModes.Length - 1;
		bool isShown = false;

		m_starRewardsRequestMissionInfoKey.ID = MissionTableID.Invalid;
		for (int i = 0; i < syncedMissionStoryModes.Length; i++)
		{
			// The largest Condition is used as the category's star target.
			maxStarConditionValue = Mathf.Max(maxStarConditionValue, syncedMissionStoryModes[i].Condition);

			// m_starRewardsStepLabels needs at least as many entries as there are missions.
			m_starRewardsStepLabels[i].alpha = 1f;
			m_starRewardsStepLabels[i].text = syncedMissionStoryModes[i].Condition.ToString();

			if (isShown == false)
			{
				if (syncedMissionStoryModes[i].QuestState == MissionQuest.MissionQeustBookEnded.ONGOING)
				{
					starShowIndex = i;
					isShown = true;
				}
				else if (syncedMissionStoryModes[i].QuestState == MissionQuest.MissionQeustBookEnded.COMPLETE)
				{
					starShowIndex = i;
					m_starRewardsRequestMissionInfoKey = syncedMissionStoryModes[i].GenerateMissionInfoKey();
					isShown = true;
				}
				else
				{
					m_starRewardsStepLabels[i].alpha = 0.5f;
				}
			}
		}

		// With no missions this clamps -1 to 0, but the return just below runs before any indexing
		// and leaves the panel as it was.
		starShowIndex = Mathf.Clamp(starShowIndex, 0, syncedMissionStoryModes.Length - 1);

		if (syncedMissionStoryModes.Length == 0)
			return;

		m_starRewardsIconSprite.SetTextureName(UIUnitConverter.GetSpriteNameByMissionRewardInfo(syncedMissionStoryModes[starShowIndex].Reward_Type, syncedMissionStoryModes[starShowIndex].Reward));
		
		m_starRewardsTitleLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.StarRewardsFormat), syncedMissionStoryModes[starShowIndex].Condition);

		m_starRewardsIconContainer.alpha = isShown == true ? 1 : 0.5f;

		// A package reward shows the package's StackCount, or 1 when that count is 0 or less. A
		// missing package entry logs and returns before the star status, progress and button are
		// updated.
		if (syncedMissionStoryModes[starShowIndex].Reward_Type == RewardType.PackageItem)
		{
			var rewardInfo = PackageItemTable.Get(syncedMissionStoryModes[starShowIndex].Reward);
			var itemInfo = PackageItemTable.Get(syncedMissionStoryModes[starShowIndex].Reward);
			if (itemInfo == null)
			{
				Util.DevLog("PackageItemTable ID Check!!");
				return;
			}
			var stackCount = itemInfo.StackCount;

			int itemCount = rewardInfo != null && stackCount > 0 ? stackCount : 1;

			m_starRewardsValueLabel.text = "x" + itemCount;
		}
		else
		{
			// Other reward types show the raw Reward value in currency format.
			m_starRewardsValueLabel.text = Util.GetCurrencyFormat(syncedMissionStoryModes[starShowIndex].Reward, false);
		}

		WorldMapCategoryType = WorldMapCategorySelector.NowShowType.MapDisplayType;
		string categoryName = WorldMapCategorySelector.CategoryToDisplayInt(curMap.Category).ToString();

		m_earnedStarStatusTitleLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.EarnedStarTitleFormat), categoryName);
		// Progress is clears over target, for example 12 of 30 gives 0.4; a target of 0 shows a
		// full bar.
		int clearCount = Engine.Instance.GetMapClearLevelInCategory(MapTable.GetInCategory(curMap));
		m_earnedStarStatusLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.AcquisitionOfMedal), clearCount, maxStarConditionValue, Util.ColorToStirng(m_starRewardsLabelTextColor));

		m_starRewardsClearProgress.value = maxStarConditionValue == 0 ? 1 : (float)clearCount / (float)maxStarConditionValue;

		m_starRewardsButton.gameObject.SetActive(isShown);
		m_starRewardsButtonCompletedLabel.gameObject.SetActive(!isShown);

		if (m_starRewardsButton.gameObject.activeSelf)
		{
			// When the displayed step is only ONGOING, the key stays Invalid, so the button is
			// visible but disabled and has no effect.
			if (m_starRewardsRequestMissionInfoKey.ID == MissionTableID.Invalid)
			{
				m_starRewardsButton.isEnabled = false;
				m_starRewardsButtonEffect.SetActive(false);
			}
			else
			{
				m_starRewardsButton.isEnabled = true;
				m_starRewardsButtonEffect.SetActive(true);
			}
		}

		m_starRewardsButtonLabel.gameObject.SetActive(isShown);
	}

	/// <summary>
	/// Static labels are set first. Then the clear and unlock lookups, mapCategoryIndices and the
	/// per-category tables are built, in that order, before setWorldMapNumber uses them.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		#region EarnedStarData

		m_starRewardsButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RequestEarenedStarRewardBtn);
		m_starRewardsButtonCompletedLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CompletedAllStarRewards);

		#endregion

		m_normalStageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NormalStage);
		m_bossStageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BossStage);
		m_raidStageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RaidStage);

		m_shopButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Shop);
		m_inventoryButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Bag);
		m_questCompleteLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.QuestBookComplete);

		m_worldmapData = WorldMapCategorySelector.NowShowType;

		int mIndex = m_worldmapData.MapInfoKey.Category;

		mapCategoryIndices = MapTable.GetAllCategoryIndices();

		var mapClearTable = Engine.Instance.MapClearInfos;
		m_worldMapClearInfos = new Dictionary<MapID, MapClearLevel>();
		for (int i = 0; i < mapClearTable.Length; i++)
		{
			m_worldMapClearInfos.Add(mapClearTable[i].MapID, mapClearTable[i].Level);

			// Every map named as unlocked by a cleared map is recorded once; the TryGetValue guard
			// stops Add from throwing when two cleared maps unlock the same map.
			var unlockIDs = MapTable.Get(mapClearTable[i].MapID).NextUnLockMapIds;
			if (unlockIDs.Length != 0)
			{
				for (int j = 0; j < unlockIDs.Length; j++)
				{
					bool value;
					if (m_mapUnLockList.TryGetValue(unlockIDs[j], out value) == false)
					{
						m_mapUnLockList.Add(unlockIDs[j], true);
					}
				}
			}
		}

		GetMapTableData();

		int sIndex = m_worldmapData.MapInfoKey.MapLevel;

		// The stored category is clamped to the level's last index and raised to its start index.
		if (mIndex > m_worldmapData.EndIndex[sIndex])
		{
			mIndex = m_worldmapData.EndIndex[sIndex];
		}

		if (mIndex < m_worldmapData.StartIndex[sIndex])
		{
			mIndex = m_worldmapData.StartIndex[sIndex];
		}

		// Example: with StartIndex 10 and EndIndex 19, a stored 25 becomes 19 and a stored 3
		// becomes 10.
		setWorldMapNumber(mIndex);
	}

	/// <summary>
	/// Rebuilds the per-category lists and keeps only Normal, Mission, Boss and MidBoss maps, so
	/// other map types never get a renderer.
	/// </summary>
	private void GetMapTableData()
	{
		WorldMapDungeonRendererDataArrays.Clear();

		MapType[] inCategoryFilters = new MapType[] { MapType.Normal, MapType.Mission, MapType.Boss, MapType.MidBoss };
		for (int i = 0; i < mapCategoryIndices.Length; i++)
		{
			var inCategoryMapIDs = MapTable.GetInCategory(mapCategoryIndices[i], inCategoryFilters);
			var inCategoryMapTables = MapIDsToMapInfos(inCategoryMapIDs);
			WorldMapDungeonRendererDataArrays.Add(mapCategoryIndices[i], inCategoryMapTables);
		}
	}

	/// <summary>
	/// Keeps the order of the IDs, which becomes each renderer's index in setDungeonData.
	/// </summary>
	private List<MapTable.MapInfo> MapIDsToMapInfos(List<MapID> arguments)
	{
		var tempMapInfoList = new List<MapTable.MapInfo>();

		for (int i = 0; i < arguments.Count; i++)
		{
			var info = MapTable.Get(arguments[i]);

			tempMapInfoList.Add(info);
		}

		return tempMapInfoList;
	}

	private List<MapTable.MapInfo> GetMapRendererDataArray(MapInfoKey index)
	{
		return WorldMapDungeonRendererDataArrays[index];
	}

	/// <summary>
	/// Passes the clicked map to SelectWorldAction, which handles what happens next.
	/// </summary>
	private void OnDungeonListButtonClick(MapID mapID)
	{
		var selectAction = Engine.Instance.ContentsLogicManager.Get<SelectWorldAction>();
		selectAction.OnSelect(mapID);
	}

	/// <summary>
	/// Disposes the previous renderers, then places one renderer per map at its icon X/Y position
	/// local to the dialog. The first map of region 0 is always enabled; every other map is checked
	/// by MapEnabledChecker.
	/// </summary>
	public void setDungeonData(MapTable.MapInfo[] _arguments, int region)
	{
		refreshDungeonRenderers();

		DungeonRendererArray = new List<WorldMapDungeonRenderer>();

		for (int i = 0; i < _arguments.Length; i++)
		{
			var dInfomation = _arguments[i];

			WorldMapDungeonRenderer createMap = Instantiate(_WorldMapRenderer);
			MapClearLevel mapLevel = GetMapLevel(dInfomation.ID);

			createMap.transform.parent = transform;
			createMap.transform.localScale = Vector3.one;
			createMap.transform.localPosition = new Vector3(dInfomation.IconXPosition, dInfomation.IconYPosition, 0f);
			createMap.setData(i, dInfomation, (i == 0 && region == 0) || MapEnabledChecker(dInfomation.ID), mapLevel, OnDungeonListButtonClick);

			DungeonRendererArray.Add(createMap);
		}
	}

	//맵이 작동하는지를 확인하여 반환
	private bool MapEnabledChecker(MapID id)
	{
		if (id == new MapID(1001000))
			return true;

		if (id == new MapID(1010))
			return true;

		if (MapTable.Get(id).PreviousMap == -1)
			return true;

		bool mapUnlockAble = false;

		return m_mapUnLockList.TryGetValue(id, out mapUnlockAble);
	}

	/// <summary>
	/// Returns MapClearLevel.Invalid for maps with no clear record.
	/// </summary>
	public MapClearLevel GetMapLevel(MapID mapID)
	{
		MapClearLevel levelInfo = ServerLibrary.Packets.MapClearLevel.Invalid;

		bool isSuccess = m_worldMapClearInfos.TryGetValue(mapID, out levelInfo);
		if (isSuccess == true)
		{
			return levelInfo;
		}

		return ServerLibrary.Packets.MapClearLevel.Invalid;
	}

	/// <summary>
	/// Leaves the field null, and setDungeonData assigns a new list right after calling this.
	/// </summary>
	private void refreshDungeonRenderers()
	{
		if (DungeonRendererArray == null || DungeonRendererArray.Count == 0)
		{
			return;
		}

		for (int i = 0; i < DungeonRendererArray.Count; i++)
		{
			var temp = DungeonRendererArray[i];

			temp.Dispose();
		}

		DungeonRendererArray.Clear();
		DungeonRendererArray = null;
	}

	/// <summary>
	/// The arrows are handled first and return early. Every other branch returns after its action,
	/// except the world map branch, which ends the method.
	/// </summary>
	public void OnButtonClick(GameObject target)
	{
		if (target == m_leftButton.gameObject) moveWorldMap(true);

		if (target == m_rightButton.gameObject) moveWorldMap(false);

		if (target == m_leftButton.gameObject || target == m_rightButton.gameObject) return;

		if (target == m_starRewardsButton.gameObject)
		{
			var missionRewardAction = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
			missionRewardAction.OnRequestToServer(m_starRewardsRequestMissionInfoKey.MissionType, m_starRewardsRequestMissionInfoKey.ID.RawValue, null, false);

			return;
		}

		if (target == m_starRewardsInfoBtn.gameObject)
		{
			ShowStarRewardsDialogDelegate(m_worldmapData.MapInfoKey);
			return;
		}

		if (target == m_questButton.gameObject)
		{
			// Opens the quest dialog with fixed arguments, whatever category is shown.
			ShowQuestDialog(2, 0, -1);

			return;
		}

		if (target == m_shopButton.gameObject)
		{
			CreateShopDialog(0);
			return;
		}

		if (target == m_inventoryButton.gameObject)
		{
			OnCreateInventory(null);
			return;
		}

		if (target == m_skillButton.gameObject)
		{
			Engine.Instance.UIContainer.CreateSkillDialog();
			return;
		}

		// Closes the toggle before opening the choice dialog. The level comes from the toggle's
		// selection if the toggle exists, otherwise from the selector, and WorldMapChange receives
		// the chosen index.
		if (target == m_worldMapButton.gameObject)
		{
			if (m_worldMapLevelChoice != null)
			{
				m_worldMapLevelChoice.ForceCloseToggle();
			}


			int currentMapLevel = m_worldMapLevelChoice != null
				? m_worldMapLevelChoice.SelectedToggleIndex
				: WorldMapCategorySelector.NowShowType.MapInfoKey.MapLevel;

			Engine.Instance.UIContainer.CreateWorldMapChoiceDialog((int)this.WorldMapCategoryType, currentMapLevel, ShowShopDialog, WorldMapChange);
		}
	}

	/// <summary>
	/// Passes the index chosen in the world map choice dialog as ShowQuestDialog's first argument,
	/// and does nothing when that callback is unset.
	/// </summary>
	private void WorldMapChange(int index)
	{
		if (ShowQuestDialog != null)
		{
			ShowQuestDialog(index, 0, -1);
		}
	}

	/// <summary>
	/// true steps left and false steps right, clamped to the level's range. Example: with
	/// StartIndex 10 at index 10, left gives 9, which clamps back to 10 and matches the current
	/// index, so nothing refreshes; with EndIndex 19 at index 18, right shows 19.
	/// </summary>
	private void moveWorldMap(bool value)
	{
		int retureValue = nowMapIndex;
		int mapLv = m_worldmapData.MapInfoKey.MapLevel;

		if (value == true)
		{
			retureValue -= 1;

			if (retureValue < m_worldmapData.StartIndex[mapLv])
			{
				retureValue = m_worldmapData.StartIndex[mapLv];
			}
		}
		else
		{
			retureValue += 1;

			if (retureValue >= m_worldmapData.EndIndex[mapLv])
			{
				retureValue = m_worldmapData.EndIndex[mapLv];
			}
		}

		if (retureValue == nowMapIndex)
		{
			return;
		}
		nowMapIndex = retureValue;

		//해당 숫자에 해당되는 글씨와 데이터를 반환.
		WorldMapCategorySelector.SetMapDisplayData(WorldMapCategoryType, nowMapIndex, m_worldmapData.MapInfoKey.MapLevel, false);
		setWorldMapNumber(nowMapIndex);
	}


	/// <summary>
	/// Used by the top goods bar and by the shop button (with 0); does nothing when ShowShopDialog
	/// is unset.
	/// </summary>
	public void CreateShopDialog(int value)
	{
		if (ShowShopDialog != null)
		{
			ShowShopDialog(value);
		}
	}

	private void SetNewInventoryMark()
	{
		bool hasNewItem = Engine.Instance.InventoryManager.HasNewArrivalAllItems();

		this.m_inventoryNewBadge.SetActive(hasNewItem);
	}

	/// <summary>
	/// Callback from the level toggle: keeps the current category, stores the new level in the
	/// selector, then refreshes with that category.
	/// </summary>
	private void LevelChangeFunction(int currentLevel)
	{
		var data = WorldMapCategorySelector.NowShowType;

		WorldMapCategorySelector.SetMapDisplayData(data.MapDisplayType, data.MapInfoKey.Category, currentLevel, false);
		setWorldMapNumber(data.MapInfoKey.Category);
	}


	#region ModalDialog

	/// <summary>
	/// Close action of the top goods bar.
	/// </summary>
	private void OnCloseEvent()
	{
		this.fadeOutEffect(0f);
	}

	#endregion

	protected override void DisposeImplement()
	{
		// Restores the culling mask in case the dialog is disposed without fading out.
		Engine.CullingMask(true);

		base.DisposeImplement();
	}
}

/// <summary>
/// Holds a map ID, an added scene name and an enabled flag, all set by the constructor.
/// </summary>
public class EliteBossMapData
{
	public MapID MapID;
	public bool MapEnabled;
	public string AddSceneName;

	public EliteBossMapData(MapID id, string sceneName, bool enabled)
	{
		this.MapID = id;
		this.AddSceneName = sceneName;
		this.MapEnabled = enabled;
	}
}

/// <summary>
/// Serializable so that the image URL and size can be set in the Unity inspector; width and height
/// default to 0.
/// </summary>
[System.Serializable]
public class MapRendererDisplayData
{
	public string ImageURL;
	public int ImageWidth = 0;
	public int ImageHeight = 0;
}
