using System;
using System.Collections.Generic;
using Assets.Script.Common;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The game's core, one a process (Instance): the signed-in account and its characters, the
	/// managers of the game's data, the server connections, the current scene's combat state and
	/// frame time. BootingScript recreates it; EngineInitializerScript gives it the objects that
	/// live across scenes (server connector, data manager).
	/// </summary>
	public partial class Engine : IEngine
	{
		public static Engine Instance { get; set; }

		/// <summary>Token the login server checks: the platform's, a guest's or a typed name.</summary>
		public static string AccessToken { get; set; }
		public static string PushToken { get; set; }
		public static bool GuestLoginMode { get; set; }
		public static ServerLibrary.Packets.PlatformID[] LoginedAccount { get; set; }
		public static LoginConfirmPacket.ServerTypeEnum ServerType { get; set; }
		public static ResearchNoticeState ResearchLinkDialogState { get; set; }

		/// <summary>Drops the running engine (its connections closed) and starts a fresh one.</summary>
		public static void ReCreate()
		{
			if (Instance != null)
			{
				Instance.Destroy();
			}
			Instance = new Engine();
		}

		public Engine()
		{
			CombatType = CombatType.Invalid;
			PvpCombatType = CombatType.PvPLeague;
			SceneLogicType = SceneLogicType.None;
			UserName = string.Empty;
			KnightAgeName = string.Empty;
			MapID = MapID.Invalid;
			reservedStageToOpenOnVillage = MapID.Invalid;
			SeleteLevelChoice = MapID.Invalid;
			CombatRecorder = new CombatRecorder();
			m_playerInfos = new CreatureInfo[0];
			MapClearInfos = new MapClearInfo[0];
			EarnedTitles = new int[0];
			QuestCompleteList = new List<MissionQuestBookInfo>();
			StageBlessOptionHandleArray = new List<IDisposable>();
		}

		#region account and characters

		public UserID UserID { get; set; }
		/// <summary>The name sent at login: empty for an existing account, the new name when creating one.</summary>
		public string UserName { get; set; }
		public string KnightAgeName { get; set; }
		public int PCClassID { get; set; }
		public int BattleTagSubClassId { get; set; }
		public long RoyalRankExp { get; set; }
		public int RoyalRankSkillIndex { get; set; }
		public int[] EarnedTitles { get; set; }
		public MapClearInfo[] MapClearInfos { get; set; }
		public List<MissionQuestBookInfo> QuestCompleteList { get; set; }
		public AuthorizeConfirmPacket.AttendInfo[] EventAttendInfos { get; set; }
		public AuthorizeConfirmPacket.AttendInfo[] PurchaseAttendInfos { get; set; }
		public int AttendRewardID { get; set; }
		public int AttendCount { get; set; }
		public bool AttendReward { get; set; }
		public InfinityTowerAdvancedStartAvailableInfo[] InfinityTowerInfos = new InfinityTowerAdvancedStartAvailableInfo[3];
		public bool[] RebornGuideDialog = new bool[3];

		private CreatureInfo[] m_playerInfos;

		/// <summary>The info of the playing character (PCClassID); null before one is known.</summary>
		public CreatureInfo PlayerInfo
		{
			get { return GetPlayerInfo(PCClassID); }
		}

		public Level PlayerOldLevel { get; set; }
		public Exp PlayerOldExp { get; set; }
		public int PlayerOldFinalOffenceValue { get; set; }
		public int PlayerOldFinalDefenceValue { get; set; }
		public int PlayerOldTotalMaxHpValue { get; set; }

		#endregion

		#region managers

		public InventoryManager InventoryManager { get; private set; } = new InventoryManager();
		public GuildManager GuildManager { get; private set; } = new GuildManager();
		public MissionManager MissionManager { get; private set; } = new MissionManager();
		public ShopDataManager ShopDataManager { get; private set; } = new ShopDataManager();
		public StorageManager StorageManager { get; private set; } = new StorageManager();
		public MailBoxManager MailBoxManager { get; private set; } = new MailBoxManager();
		public TicketManager TicketManager { get; private set; } = new TicketManager();
		public ChatManager ChatManager { get; private set; } = new ChatManager();
		public TutorialGuideManager TutorialGuideManager { get; private set; } = new TutorialGuideManager();
		public ContentsLogicManager ContentsLogicManager { get; private set; } = new ContentsLogicManager();
		public ChallengeModeDataManager ChallengeModeDataManager { get; private set; } = new ChallengeModeDataManager();
		public KingdomStoneManager KingdomStoneManager { get; private set; } = new KingdomStoneManager();
		public TimeOptionManager TimeOptionManager { get; private set; } = new TimeOptionManager();
		public AssetManager AssetManager { get; private set; } = new AssetManager();
		public FriendsManager FriendsManager { get; private set; } = new FriendsManager();
		public PartyManager PartyManager { get; private set; } = new PartyManager();
		public TreasureChestManager TreasureChestManager { get; private set; } = new TreasureChestManager();
		public RestManager RestManager { get; private set; } = new RestManager();
		public EventInfoManager EventInfoManager { get; private set; } = new EventInfoManager();
		public DispatchManager DispatchManager { get; private set; } = new DispatchManager();
		public EventUIManager EventUIManager { get; private set; } = new EventUIManager();
		public BetterEquipedItemManager BetterEquipedItemManager { get; private set; } = new BetterEquipedItemManager();
		public PlayerCombatUIManager PlayerCombatUIManager { get; private set; } = new PlayerCombatUIManager();
		public SupportGiveBirthRepository SupportGiveBirthRepository { get; private set; } = new SupportGiveBirthRepository();
		public BloodDecalMaker BloodDecalMaker { get; private set; } = new BloodDecalMaker();
		public CrashObjectRepository CrashObjectRepository { get; private set; } = new CrashObjectRepository();

		/// <summary>The scene-independent prefabs and settings; set by EngineInitializerScript.</summary>
		public DataManager DataManager { get; set; }

		#endregion

		#region servers

		/// <summary>Lives across scenes; set by EngineInitializerScript.</summary>
		public ServerConnectorScript ServerConnector { get; set; }

		public VillageServerConnectorScript VillageServerConnector
		{
			get { return ServerConnector != null ? ServerConnector.VillageServerConnector : null; }
		}

		public PacketPopLocker PacketPopLocker { get; private set; } = new PacketPopLocker();
		public ClientNetwork Network { get; set; }
		public ClientNetwork VillageNetwork { get; set; }

		public bool NetworkIsAlive
		{
			get { return Network != null && Network.Alive; }
		}

		public bool VillageNetworkIsAlive
		{
			get { return VillageNetwork != null && VillageNetwork.Alive; }
		}

		public SyncTo HasToSync { get; set; }
		public bool IsHost { get; set; }
		public int VillageID { get; set; }
		public NetID VillageNetID { get; set; }
		public int RegionID { get; set; }

		#endregion

		#region UI

		private GameObject m_uiRoot;
		private UIContainer m_uiContainer;

		/// <summary>The UI root of the start scene, kept for every later scene.</summary>
		public GameObject UIRoot
		{
			get { return m_uiRoot; }
			set
			{
				m_uiRoot = value;
				m_uiContainer = null;
			}
		}

		/// <summary>The dialogs of the UI root; null while there is no UI root (the camp has none).</summary>
		public UIContainer UIContainer
		{
			get
			{
				if (m_uiContainer == null && m_uiRoot != null)
				{
					m_uiContainer = m_uiRoot.GetComponentInChildren<UIContainer>();
				}
				return m_uiContainer;
			}
		}

		public UnityEngine.Camera UICamera
		{
			get { return m_uiRoot != null ? m_uiRoot.GetComponentInChildren<UnityEngine.Camera>() : null; }
		}

		/// <summary>Height of the UI in UI units (the UI root's manual height).</summary>
		public int UIHeight
		{
			get
			{
				global::UIRoot root = m_uiRoot != null ? m_uiRoot.GetComponent<global::UIRoot>() : null;
				return root != null ? root.manualHeight : Screen.height;
			}
		}

		public DialogOpener.DialogOpenerReserveInfo villageDialogOpener { get; set; }
		public Action OnLoadLevelSuccessd { get; set; }
		public bool HideInteractiveUI { get; set; }
		public bool IsHideUI { get; set; }
		public bool IsShowCombo { get; set; }
		public bool IsShowStatMode { get; set; }
		public UserControlHalt HideCharacterMark { get; private set; } = new UserControlHalt();
		public UserControlHalt HideCharacterSpeechBubble { get; private set; } = new UserControlHalt();

		#endregion

		#region scene and combat

		public CombatType CombatType { get; set; }
		/// <summary>The PvP mode chosen before a PvP scene loads; the scene takes it over.</summary>
		public CombatType PvpCombatType { get; set; }
		public SceneLogicType SceneLogicType { get; set; }
		public MapID MapID { get; private set; }
		public MapID reservedStageToOpenOnVillage { get; set; }
		public CombatTicketType CombatTicketType { get; private set; }
		public CombatRecorder CombatRecorder { get; private set; }
		public CreatureScript Player { get; set; }
		public CameraScript Camera { get; set; }
		public CreatureRepository CreatureRepository { get; set; }
		public TriggerRepository TriggerRepository { get; set; }
		public MoveController MoveController { get; set; }
		public StageEnvironment StageEnvironment { get; set; }
		public IAssetBundleManagerCore Core { get; set; }
		public CreatureInfo AsyncBattleOpponentCreatureInfo { get; set; }
		public Vector3 BaseCampPosition { get; set; }
		public EquipmentSlotGroup CurrentEquipmentSlotGroup { get; set; }

		private StageClearScript m_stageClearScript;

		/// <summary>The scene's stage clear script; the one found is kept while it is alive and active (as a search would find it).</summary>
		public StageClearScript StageClearScript
		{
			get
			{
				if (Util.IsNull(m_stageClearScript) || !m_stageClearScript.gameObject.activeInHierarchy)
					m_stageClearScript = UnityEngine.Object.FindObjectOfType<StageClearScript>();
				return m_stageClearScript;
			}
		}

		public CreatureContentsReplacement Pc1Replacement { get; set; }
		public CreatureContentsReplacement Pc2Replacement { get; set; }
		public CreatureContentsReplacement Pc3Replacement { get; set; }
		public CreatureContentsReplacement Pc12Replacement { get; set; }
		public CreatureContentsReplacement Pc22Replacement { get; set; }
		public CreatureContentsReplacement Pc32Replacement { get; set; }

		public UserControlHalt UserControlHalt { get; private set; } = new UserControlHalt();
		public UserControlHalt BattleHalt { get; private set; } = new UserControlHalt();
		public UserControlHalt NoDamage { get; private set; } = new UserControlHalt();

		public bool IsPaused { get; set; }
		public bool CanFight { get; set; }
		public bool GameFinish { get; set; }
		public bool FindBossSpawnPosition { get; set; }
		public bool OnAllCharacterController { get; set; }
		public bool HideWeatherEffect { get; set; }
		public bool IsRegularStart { get; set; }
		public bool IsConquestMap { get; set; }
		public bool IdealRequirementMode { get; set; }
		public bool AttackButtonPressed { get; set; }
		public bool ButtonPressed { get; set; }
		public bool MoveRequested { get; set; }
		public int IsInfinityJump { get; set; }
		/// <summary>The map last chosen to play (a tower floor, an abyss level, the map being loaded).</summary>
		public MapID SeleteLevelChoice { get; set; }
		public float AddCombatTime { get; set; }

		/// <summary>Repeat play of the current level.</summary>
		public AutoGameMode AutoGameMode { get; set; }
		public bool AutoGameModeLock { get; set; }

		private bool m_isAutoPlay;

		/// <summary>Auto combat; turning it on marks this play as auto played and keeps it for the next stage.</summary>
		public bool IsAutoPlay
		{
			get { return m_isAutoPlay; }
			set
			{
				m_isAutoPlay = value;
				IsAutoPlayBackup = value;
				if (value)
				{
					IsAutoPlayed = true;
				}
			}
		}

		public bool IsAutoPlayBackup { get; private set; }
		public bool IsAutoPlayed { get; private set; }
		public bool IsAutoSkill { get; set; }
		public bool IsExplorationAutoMove { get; set; }
		public bool IsExplorationAutoPointMove { get; set; }
		public bool SkipCutScene { get; set; }
		public bool SaveSkipCutScene { get; set; }

		/// <summary>Skill camera work is skipped in auto play and repeat play.</summary>
		public bool SkipSkillCamera
		{
			get { return IsAutoPlay || AutoGameMode != AutoGameMode.None; }
		}

		public GraphicQualityOption GraphicOption
		{
			get { return Options.GraphicQuality; }
		}

		public bool[] BackupedStageBlessEnableArray = new bool[4];
		public bool[] ProofTowerBackupedStageBlessEnableArray = new bool[4];
		private readonly bool[] m_stageBlessEnableArray = new bool[4];
		private CombatType m_stageBlessCombatType = CombatType.Normal;
		/// <summary>The options the stage blessings put on the player; disposed when the stage ends.</summary>
		public List<IDisposable> StageBlessOptionHandleArray { get; private set; }

		#endregion

		#region sound

		public AudioController AdditionalAudioController { get; set; }
		public bool FinishMusicPlayed { get; private set; }

		#endregion

		#region time

		private float m_slowEndTime;
		private float m_slowScale = 1f;
		private float m_levelLoadUnscaledTime;

		/// <summary>Frame time of the game: zero while paused, scaled while slowed.</summary>
		public float DeltaTime { get; private set; }
		public float UnscaledDeltaTime { get; private set; }
		/// <summary>Game time in seconds since the engine started; it stands still while paused.</summary>
		public float CurrentTime { get; private set; }

		public float UnscaledTimeSinceLevelLoad
		{
			get { return Time.realtimeSinceStartup - m_levelLoadUnscaledTime; }
		}

		#endregion
	}
}
