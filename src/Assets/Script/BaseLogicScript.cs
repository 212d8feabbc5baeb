/*
 * Sets up the shared Engine singleton for each scene and drives the per-frame loop that derived
 * scene scripts plug into. Awake configures audio, combat type, camera, character replacements and
 * repositories, and registers with the village server connector before calling InitInherit. Start
 * then applies a class-specific camera offset and calls StartInherit. Each Update ticks the
 * engine, drains game-server packets and then village-server packets, and runs UpdateInherit. A
 * packet reaches the derived ProcessPacketInherit or ProcessVillagePacketInherit only when the
 * base handlers and the chat and party managers leave it unhandled. The class also handles friend,
 * guild, event, mission, shop and battle-invite notifications, plays cutscenes with the UI cameras
 * hidden, handles the back button, and clears engine state in OnDestroy unless the application is
 * quitting.
 */
using System.Collections;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using Assets.Script.Engine;
using UnityEngine;

namespace Assets.Script
{
    /// <summary>
    /// Derived scenes supply the UI, the per-frame step, the village user state, the scene logic
    /// type, scene-specific setup and extra packet handling through the abstract members below.
    /// </summary>
    public abstract class BaseLogicScript : MonoBehaviour, IVillageServerObserver
    {
        /// <summary>
        /// Optional prefab. When set, Awake instantiates it as the engine's additional audio
        /// controller and applies the saved volumes to it. OnDestroy clears the engine reference
        /// again.
        /// </summary>
        public AudioController m_additionalAudioController;
        public string m_bgmAudioID;
        /// <summary>
        /// Tracks whether BGM is on. Awake sets it to true after starting the music, so the first
        /// OnToggleBGM call stops the music.
        /// </summary>
        private bool m_bgmPlayed = false;
        private MotionBlur m_motionBlurScript;
        /// <summary>
        /// Found in Awake among the children of the engine UI root. The friend, battle-invite and
        /// mission-notice handlers reach the HUD and notices through it.
        /// </summary>
        protected AttachComponent m_attachComponent;
        /// <summary>
        /// Set by OnApplicationQuit so that OnDestroy skips its scene teardown during application
        /// shutdown.
        /// </summary>
        private bool m_applicationQuit = false;

        /// <summary>
        /// Null unless a derived class assigns it. When set, InitPlayer tells it that the player
        /// exists.
        /// </summary>
        protected CombatUI m_combatUI = null;
        /// <summary>
        /// Created in Awake around the engine's TimeOptionManager. It is handed to player creation,
        /// and event time options are added and applied through it.
        /// </summary>
        protected TimeOptionManagerWrap m_timeOptionManagerWrap;

        /// <summary>
        /// Inspector-assigned replacements that Awake copies into the matching engine properties.
        /// This set goes to Pc1Replacement through Pc3Replacement.
        /// </summary>
        public CreatureContentsReplacement m_pc1Replacement;
        public CreatureContentsReplacement m_pc2Replacement;
        public CreatureContentsReplacement m_pc3Replacement;

        /// <summary>
        /// Second set, copied into Pc12Replacement, Pc22Replacement and Pc32Replacement.
        /// </summary>
        public CreatureContentsReplacement m_pc12Replacement;
        public CreatureContentsReplacement m_pc22Replacement;
        public CreatureContentsReplacement m_pc32Replacement;

        /// <summary>
        /// Asset paths listed for preloading. OnDestroy releases the matching handle array through
        /// AssetBundleUtil.SafeDestroyAssetHandles.
        /// </summary>
        [SubAssetBundlePath(typeof(UnityEngine.Object))]
        public string[] m_preloadAssets;
        private IAssetHandle[] m_preloadAssetHandles;

        /// <summary>
        /// Holds the most recent battle invite. ConfirmInvite and DenineInvite read its map, user,
        /// room and server IDs, so a newer invite replaces the one they act on.
        /// </summary>
        private ServerLibrary.Packets.BattleFriendInviteNotifyPacket invitedPacket;
        /// <summary>
        /// CheckQuitButton closes this dialog when it is non-null. CloseQuitDialog destroys its
        /// GameObject and clears the field.
        /// </summary>
        private AOSGameEndDialog m_quitDialog;

        /// <summary>파생된 클래스에서 사용 될 UI 초기화 함수. HUDScene을 리턴하고, null인 경우 Pause, Bgm 토글 함수가 설치되지 않는다.</summary>
        protected abstract HUDScene InitUI();

        /// <summary>파생된 클래스에서(Update) 바로 직전 호출. 리턴 값이 없기때문에 클래스 맴버 변수가 종료 신호 역할을 한다.</summary>
        protected abstract void UpdateInherit();

        /// <summary>
        /// Passed to VillageServerConnector.ChangeLogic in Awake, together with this object as the
        /// observer.
        /// </summary>
        public abstract VillageUserState CurrentVillageUserState { get; }
        
        /// <summary>
        /// Copied into Engine.SceneLogicType in Awake. The event and guild handlers branch on its
        /// Camp and Village values.
        /// </summary>
        protected abstract SceneLogicType GetSceneLogicType();

        /// <summary>
        /// Called last in Awake, after the creature and trigger repositories exist. Derived setup
        /// can therefore use them.
        /// </summary>
        protected abstract void InitInherit();

        protected abstract void OnEndGame();

        /// <summary>
        /// Receives game-server packets that ProcessBasePacket did not consume. ProcessPacket
        /// ignores the returned value.
        /// </summary>
        protected abstract bool ProcessPacketInherit(ServerLibrary.IPacket packet);

        /// <summary>
        /// Updated once per frame at the end of Update, with the engine player and the engine delta
        /// time.
        /// </summary>
        private readonly DistanceOffsetTracer m_distanceOffsetTracer = new DistanceOffsetTracer();

        /// <summary>
        /// FIFO of pending clear notices. MissionCompleteListDelete shows one entry at a time and
        /// registers itself as the notice's close callback, so the queue empties one notice after
        /// another.
        /// </summary>
        protected System.Collections.Generic.Queue<QuestClearInfo> m_questCompleteStrQueue = new System.Collections.Generic.Queue<QuestClearInfo>();

        /// <summary>
        /// Data for one mission-clear notice. The diary category only matters for entries that are
        /// not quest-book entries, where it chooses between achievement wording and title wording.
        /// </summary>
        public class QuestClearInfo
        {
            public string m_questName = null;
            public MissionType m_missionType = MissionType.MISSION_TYPE_QUEST_BOOK;
            public MissionDiaryCategory m_missionDiaryCategory = MissionDiaryCategory.Diary;
            public QuestClearInfo(string questName, MissionType missionType, MissionDiaryCategory missionDiaryCategory = MissionDiaryCategory.Diary)
            {
                this.m_questName = questName;
                this.m_missionType = missionType;
                this.m_missionDiaryCategory = missionDiaryCategory;
            }
        }
        /// <summary>
        /// Zoom distance, FOV and speed passed to Camera.SetZoom in Awake. ZoomIn is then set to
        /// false, so these values are configured without starting the zoom.
        /// </summary>
        public float m_zoomDistOffset = -3.0f;
        public float m_zoomFovOffset = -5.0f;
        public float m_zoomSpeed = 3.0f;

        protected BaseLogicScript() {}

        /// <summary>
        /// Null until Awake has run, because the wrapper is created there.
        /// </summary>
        public TimeOptionManagerWrap TimeOptionManagerWrap
        {
            get { return m_timeOptionManagerWrap;  }
        }

        /// <summary>
        /// Order matters here. The loading UI is released and scene bundles are scheduled for
        /// delayed unload first. Engine.Camera is assigned before SetZoom uses it. ChangeLogic runs
        /// before the village connection attempt. The repositories are created before InitInherit.
        /// </summary>
        private void Awake()
        {
            LoadingSceneScript.ReleaseLoadingUI();
            AssetBundleManager.UnloadSceneAssetBundles(DeleteMode.Delay);

            // 추가 AudioController 생성/환경 설정
            if (m_additionalAudioController != null)
            {
                // The instantiated copy, not the prefab, is stored on the engine. The volume
                // setters below configure that copy.
                Engine.Engine.Instance.AdditionalAudioController = Instantiate(m_additionalAudioController) as AudioController;

                Util.SetBgmSoundVolume(Engine.Engine.Instance.AdditionalAudioController, Options.BgmSoundVolume);
                Util.SetEtcSoundVolume(Engine.Engine.Instance.AdditionalAudioController, Options.BgmSoundVolume);
                Util.SetSfxSoundVolume(Engine.Engine.Instance.AdditionalAudioController, Options.SfxSoundVolume);
            }
            Options.ApplyBloom();

            Engine.Engine.Instance.OnAllCharacterController = true;
            CombatType combatType = this.GetCombatType();

            // For PvP types the engine's stored PvpCombatType wins over this script's own value.
            // Example: if GetCombatType returns a PvP type, Engine.CombatType becomes
            // Engine.PvpCombatType. Any other type is used as returned.
            if (CombatTypeHelper.IsPvpType(combatType) == true)
            {
                Engine.Engine.Instance.CombatType = Engine.Engine.Instance.PvpCombatType;
            }
            else
            {
                Engine.Engine.Instance.CombatType = GetCombatType();
            }
            Engine.Engine.Instance.SceneLogicType = GetSceneLogicType();

            // Turns off Unity's OnGUI layout pass for this MonoBehaviour.
            useGUILayout = false;

            // The override decides whether fighting is allowed in this scene. The base version
            // returns true.
            Engine.Engine.Instance.CanFight = GetCanFight();

            //StageCleatScript
            if (gameObject.GetComponent<StageClearScript>() == null)
                gameObject.AddComponent<StageClearScript>();

            // Without a main camera, Engine.Camera keeps whatever value it already had.
            if (UnityEngine.Camera.main != null)
            {
                Engine.Engine.Instance.Camera = UnityEngine.Camera.main.GetComponent<Assets.Script.Engine.CameraScript>();
                // Hides the HideCreature layer from the main camera. The & 31 keeps the shift
                // between 0 and 31. If the layer name is missing, NameToLayer returns -1, -1 & 31
                // is 31, and bit 31 is cleared.
                UnityEngine.Camera.main.cullingMask &= ~(1 << (UnityEngine.LayerMask.NameToLayer("HideCreature") & 31));
            }

            // 배경음 0초 페이드인으로 시작
            Engine.Engine.Instance.PlayMusic(m_bgmAudioID, 0);
            // Matches the PlayMusic call just above, which starts the BGM with a 0-second fade-in.
            m_bgmPlayed = true;
            // Must run before any friend or mission packet handler, since those call methods on
            // this component.
            m_attachComponent = Assets.Script.Engine.Engine.Instance.UIRoot.GetComponentInChildren<AttachComponent>();

            Engine.Engine.Instance.Camera.SetZoom(m_zoomDistOffset, m_zoomFovOffset, m_zoomSpeed);
            Engine.Engine.Instance.Camera.ZoomIn = false;
            // Per-scene network flags are reset here. This scene starts with nothing to sync and
            // acts as host.
            Engine.Engine.Instance.HasToSync = SyncTo.None;
            Engine.Engine.Instance.IsHost = true;

            Engine.Engine.Instance.Pc1Replacement = m_pc1Replacement;
            Engine.Engine.Instance.Pc2Replacement = m_pc2Replacement;
            Engine.Engine.Instance.Pc3Replacement = m_pc3Replacement;

            Engine.Engine.Instance.Pc12Replacement = m_pc12Replacement;
            Engine.Engine.Instance.Pc22Replacement = m_pc22Replacement;
            Engine.Engine.Instance.Pc32Replacement = m_pc32Replacement;

            // reset this flag
            Engine.Engine.Instance.FindBossSpawnPosition = false;

            // Registers this script as the village observer with the current user state before the
            // connection attempt below, so village callbacks reach this scene.
            Engine.Engine.Instance.VillageServerConnector.ChangeLogic(this, this.CurrentVillageUserState);
            // Created before InitBaseUI, InitInherit and any InitPlayer call, all of which may
            // rely on it.
            m_timeOptionManagerWrap = new TimeOptionManagerWrap(Engine.Engine.Instance.TimeOptionManager);
            Engine.Engine.Instance.VillageServerConnector.TryConnectToVillageServer(false);

            // Only combat types that ask for it build their UI here. For other types the derived
            // class has to call InitBaseUI itself later.
            if (CombatTypeHelper.ShouldInitUIAtStartUp(Engine.Engine.Instance.CombatType) == true)
            {
                this.InitBaseUI();
            }

            // Each scene gets fresh repositories. OnDestroy clears them and sets them back to
            // null.
            Engine.Engine.Instance.CreatureRepository = new CreatureRepository();
            Engine.Engine.Instance.TriggerRepository = new TriggerRepository();
            this.InitInherit();

            // 튜토리얼 전투 전용
            Engine.Engine.Instance.TutorialGuideManager.StartButtonHide();
        }

        /// <summary>
        /// Default combat type. Awake may call this twice, once for the PvP check and once for the
        /// assignment, so overrides should return the same value each time.
        /// </summary>
        protected virtual CombatType GetCombatType()
        {
            return CombatType.Normal;
        }

        /// <summary>
        /// Default that allows fighting. Awake copies the result into Engine.CanFight.
        /// </summary>
        protected virtual bool GetCanFight()
        {
            return true;
        }

		/// <summary>
		/// Runs after every Awake, so the camera snapshot reflects the zoom and setup done there
		/// before the class offset is added.
		/// </summary>
		private void Start() //Awake()에서 이동되었습니다. 이유: C_Data-Init 함수에서 쓰레드 이슈 발생.
        {
            ApplyCameraOffset();
            StartInherit();
        }

        /// <summary>
        /// 자동 전투 설정이 전 스테이지에서 되어있을 경우에만 버튼을 켜준다
        /// </summary>
        protected void SetAutoPlayButton()
        {
            //튜토리얼 전투에서는 자동 전투 버튼을 비활성화함
            if (GetCombatType() == CombatType.Tutorial)
            {
                // Tutorial battles never show the auto-play button.
                return;
            }

            // Re-enables the auto button only when auto-play was backed up from the previous stage
            // and a combat HUD exists.
            if (Engine.Engine.Instance.IsAutoPlayBackup == true &&
                Engine.Engine.Instance.UIContainer.CombatHUDScene != null) //예외처리
            {
                Engine.Engine.Instance.UIContainer.CombatHUDScene.ActivateAutoButtonState();
            }
        }

        /// <summary>
        /// Adds the current class's distance and FOV offsets to the camera's present snapshot and
        /// keeps latitude, longitude, height, right shift and follow rotation. Example: distance 10
        /// with offset 2 becomes 12. Campfire scenes and scenes without a camera are left
        /// unchanged.
        /// </summary>
        private void ApplyCameraOffset()
        {
            if (this is CampFireLogicScript) return;

            if (Engine.Engine.Instance.Camera == null) return;

            Assets.Script.Engine.CameraSnapshot snapshot = Engine.Engine.Instance.Camera.Snap();

            float distanceOffset = Util.GetCameraDistanceOffset(Engine.Engine.Instance.PCClassID);
            float fovOffset = Util.GetCameraFovOffset(Engine.Engine.Instance.PCClassID);
            Engine.Engine.Instance.Camera.InitIdle(snapshot.Distance + distanceOffset, snapshot.Fov + fovOffset,
                snapshot.Latitude, snapshot.Longitude, snapshot.HeightOffset, snapshot.RightShift, snapshot.FollowTargetRotation);
        }

        protected virtual void StartInherit()
        {
        }

        /// <summary>
        /// Derived hook. It receives the guild name and emblem after joining, or an empty name with
        /// -1 emblem fields after being kicked.
        /// </summary>
        protected virtual void CampFireGuildUpDate(string name, GuildEmblemMiniInfo markInfo)
        {
        }

        /// <summary>
        /// Returns the first object tagged Respawn, or null when there is none.
        /// </summary>
        protected static GameObject GetRespawnGameObject()
        {
            return GameObject.FindGameObjectWithTag("Respawn");
        }

        /// <summary>
        /// The player has to exist before the combat UI callback, the new MoveController and the
        /// HUD refreshes. The potion data and support-skill state shown there depend on the created
        /// player.
        /// </summary>
        protected void InitPlayer(Vector3 position, float rotationY, NetID netID)
        {
            Engine.Engine.Instance.CreateMyPlayer(position, rotationY, netID.RawValue, GetCharacterLightPrefab(), gameObject.GetComponent<Engine.CreatureEventScript>(), m_timeOptionManagerWrap);
            if (m_combatUI != null)
            {
                m_combatUI.OnPlayerCreated();
            }
            Engine.Engine.Instance.MoveController = new Engine.MoveController();
            if (Engine.Engine.Instance.UIContainer.CombatHUDScene != null)
            {
                Engine.Engine.Instance.UIContainer.CombatHUDScene.SetHpPotionData();
                Engine.Engine.Instance.UIContainer.CombatHUDScene.SetSpecialPotionData();
                Engine.Engine.Instance.UIContainer.CombatHUDScene.SetSupportSkillButtonState();
            }
        }

        /// <summary>
        /// Returns null when there is no StageEnv-tagged object or it has no
        /// StageEnvironmentScript. The player is then created without a character light.
        /// </summary>
        protected GameObject GetCharacterLightPrefab()
        {
            GameObject envGameObject = GameObject.FindGameObjectWithTag("StageEnv");
            if (envGameObject == null)
            {
                return null;
            }
            StageEnvironmentScript envScript = envGameObject.GetComponent<StageEnvironmentScript>();
            if (envScript == null)
            {
                return null;
            }

            return envScript.m_characterLight;
        }

        /// <summary>
        /// Runs the derived InitUI. Pause and BGM toggling are wired only when it returns a HUD.
        /// </summary>
        protected void InitBaseUI()
        {
            HUDScene hudScene = InitUI();
            if (hudScene != null)
            {
                hudScene.OnPauseEvent += OnPause;
                hudScene.OnToggleBgmEvent += OnToggleBGM;
            }
        }

        /// <summary>
        /// Pause requests have no effect in network play and in InfinityTower. Elsewhere they set
        /// Engine.IsPaused directly.
        /// </summary>
        private void OnPause(bool paused)
        {
            if (CombatTypeHelper.IsNetworkPlay(Engine.Engine.Instance.CombatType))
            {
                return;
            }

            if (Engine.Engine.Instance.CombatType == CombatType.InfinityTower)
            {
                return;
            }

            Engine.Engine.Instance.IsPaused = paused;  
        }

        private void OnToggleBGM()
        {
            //BGM을 켜거나 끈다
            m_bgmPlayed = !m_bgmPlayed;
            if (m_bgmPlayed)
            {
                // When the music is turned back on, it starts with PlayMusic's default fade rather
                // than the 0-second fade used in Awake.
                Engine.Engine.Instance.PlayMusic(m_bgmAudioID);
            }
            else
            {
                Engine.Engine.Instance.StopMusic();
            }
        }

        /// <summary>
        /// Order per frame: engine update, game packets, village packets, derived update, then the
        /// distance tracer. UpdateInherit therefore sees the packets applied in this frame.
        /// </summary>
        void Update()
        {
            Engine.Engine.Instance.Update();
            ProcessPacket();
            ProcessVillagePacket();
            this.UpdateInherit();
            m_distanceOffsetTracer.Update(Engine.Engine.Instance.Player, Engine.Engine.Instance.DeltaTime);
        }

        /// <summary>
        /// Drains the game-server queue within one frame. If a handler sets lockPop, the shared
        /// PacketPopLocker is locked and the remaining packets stay queued. While that locker is
        /// locked, later frames return early.
        /// </summary>
        private void ProcessPacket()
        {
            if (Engine.Engine.Instance.NetworkIsAlive == false)
            {
                return;
            }

            if (Engine.Engine.Instance.PacketPopLocker.Locked == true)
            {
                return;
            }

            IPacket packet = Engine.Engine.Instance.Network.PopSinglePacket();
            bool lockPop = false;
            while (packet != null)
            {
                if (ProcessBasePacket(packet, ref lockPop) == false)
                {
                    this.ProcessPacketInherit(packet);
                }

                if (lockPop == true)
                {
                    Engine.Engine.Instance.PacketPopLocker.Locked = true;
                    break;
                }

                packet = Engine.Engine.Instance.Network.PopSinglePacket();
            }
        }

        /// <summary>
        /// Returns true when the packet was consumed. The default branch first offers the packet to
        /// the chat manager and then to the party manager. False hands it on to
        /// ProcessPacketInherit.
        /// </summary>
        private bool ProcessBasePacket(IPacket packet, ref bool lockPop)
        {
            PacketID Packet_Id = packet.ID;

            switch (Packet_Id)
            {
                case PacketID.EventNotify:
                    EventNotifyPacketProcess(packet as EventNotifyPacket);
                    return true;

                case PacketID.FriendInviteNotify:
                    FriendInviteNotifyConfirm(packet as FriendInviteNotifyPacket);
                    return true;

                case PacketID.FriendAcceptNotify:
                    FriendAccetpNotifyPacket(packet as FriendAcceptNotifyPacket);
                    return true;

                case PacketID.GuildNotifyUpdateGuildInfo:
                    Engine.Engine.Instance.GuildManager.GuildNotifyUpdateGuildInfo(packet);
                    return true;

                case PacketID.MissionAvailableRewardUpdate:
                    MissionAvailableRewardUpdateRecieved(packet as MissionAvailableRewardUpdatePacket);
                    return true;

                case PacketID.FriendDeletedNotify:
                    FriendDeletedNorifyPacket(packet as FriendDeletedNotifyPacket);
                    return true;

                case PacketID.FriendInviteCanceledNotify:
                    FriendInviteCanceledNotifyPacket(packet as FriendInviteCanceledNotifyPacket);
                    return true;

                case PacketID.BattleFriendInviteNotify:
                    OnBattleInviteNotify(packet as BattleFriendInviteNotifyPacket);
                    return true;

                case PacketID.ShopProductOpenNotify:
                    SetShopEventDataNotifyReceive(packet as ShopProductOpenNotifyPacket);
                    return true;

                // All three inventory-related notifications trigger the same inventory refresh
                // with the raw packet.
                case PacketID.InventoryInfoNotify:
                case PacketID.StackItemInfoNotify:
                case PacketID.GemInfoNotify:
                    Engine.Engine.Instance.InventoryManager.RefreshIAuctiontems(packet);
                    return true;

                case PacketID.TreasureBoxRewardNotify:
                    TreasureBoxRewardNotify(packet as TreasureBoxRewardNotifyPacket);
                    return true;

                case PacketID.ClientUpdaterNotify:
                    ClientUpdaterNotify(packet as ClientUpdaterNotifyPacket);
                    return true;

                // The guild manager records the join before the notice and campfire update read
                // the guild name from the packet.
                case PacketID.GuildAcceptNotify:
                    Engine.Engine.Instance.GuildManager.ProcessNotifyPacket(packet);
                    OnVillageGuildAccept(packet as GuildAcceptNotifyPacket);
                    return true;
                
                case PacketID.GuildForceLeaveNotify:
                    this.GuildForceLeaveNotifyPacket(packet);
                    return true;

                case PacketID.KingdomStoneNotify:
                    this.OnKingdomStoneNotify(packet as KingdomStoneNotifyPacket);
                    return true;

                default:
                    if (Engine.Engine.Instance.ChatManager.ProcessGameServerPacekt(packet))
                    {
                        return true;
                    }
                    if (Engine.Engine.Instance.PartyManager.ProcessPackets(packet))
                    {
                        return true;
                    }
                    return false;
            }
        }

        /// <summary>
        /// Updates guild state first. In Village and Camp scenes a confirm dialog closes all guild
        /// dialogs and clears the campfire emblem. Other scenes only show a 1.5-second timed
        /// notice.
        /// </summary>
        protected virtual void GuildForceLeaveNotifyPacket(IPacket packet)
        {
            Engine.Engine.Instance.GuildManager.ProcessNotifyPacket(packet);

            if (Engine.Engine.Instance.SceneLogicType == SceneLogicType.Village || Engine.Engine.Instance.SceneLogicType == SceneLogicType.Camp)
            {
                this.OnVillageGuildForceLeavePopup();
            }
            else
            {
                this.OnVillageGuildForceLeave();
            }
        }

        protected void OnVillageGuildForceLeave()
        {
            if(Engine.Engine.Instance.UIContainer != null)
            {
                string kickMessage = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildKickedMemberNotifyAlert, new object[0]);
                Engine.Engine.Instance.UIContainer.CreateNotice(true, kickMessage, null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
            }
        }

        protected void OnVillageGuildForceLeavePopup()
        {
            if (Engine.Engine.Instance.UIContainer != null)
            {
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice, new object[0]),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm, new object[0]), UIStringDatas.GetStringData(UIStringDatas.StringData.GuildKickedMemberNotifyAlert, new object[0]), Engine.Engine.Instance.UIContainer.CloseALLGuildDialog, -1f, string.Empty, false, false, false);

                // An empty name with every emblem field at -1 is what this class passes for "no
                // guild".
                GuildEmblemMiniInfo guildEmblemMiniInfo = new GuildEmblemMiniInfo();
                guildEmblemMiniInfo.MainIndex = -1;
                guildEmblemMiniInfo.MainColor = -1;
                guildEmblemMiniInfo.BaseInnerColor = -1;
                guildEmblemMiniInfo.BaseOutterColor = -1;
                this.CampFireGuildUpDate(string.Empty, guildEmblemMiniInfo);
            }
        }

        /// <summary>
        /// Sends the join_guild analytics event even when there is no UIContainer. The notice and
        /// campfire update need the container.
        /// </summary>
        protected void OnVillageGuildAccept(GuildAcceptNotifyPacket packet)
        {
            //LogEvent_joinguild
            SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventWithType(LogEventType.join_guild);
            
            if (Engine.Engine.Instance.UIContainer != null)
            {
                // (%s) 길드에 가입하셨습니다.
                string message = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildSucceededJoiningGuildAlert, new object[] {packet.GuildName});
                // The guild name fills the format argument of the join message.
                Engine.Engine.Instance.UIContainer.CreateNotice(true, message, null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);

                this.CampFireGuildUpDate(packet.GuildName, packet.GuildEmblemMiniInfo);
            }
        }

        protected void ClientUpdaterNotify(ClientUpdaterNotifyPacket packet)
        {
            ClientDataUpdater.ClientDataUpdate(packet);
        }

        /// <summary>
        /// Passes the kingdom stone infos nested in the packet's updater to the
        /// KingdomStoneManager.
        /// </summary>
        protected void OnKingdomStoneNotify(KingdomStoneNotifyPacket packet)
        {
            Engine.Engine.Instance.KingdomStoneManager.UpdateStoneInfos(packet._ClientUpdaterNotifyPacket._KingdomStoneInfos);
        }

        /// <summary>
        /// A result of 0 means success. The first added item of the first box becomes the new box,
        /// and then the whole client updater is applied. Any other result registers a null item
        /// with that result code.
        /// </summary>
        protected void TreasureBoxRewardNotify(TreasureBoxRewardNotifyPacket packet)
        {
            if (packet._Result == 0)
            {
                Engine.Engine.Instance.TreasureChestManager.SetNewBox(packet._ClientUpdater._TreasureBoxs[0]._AddItem[0], packet._Result);
                ClientDataUpdater.ClientDataUpdate(packet._ClientUpdater);
            }
            else
            {
                Engine.Engine.Instance.TreasureChestManager.SetNewBox(null, packet._Result);
            }
        }

        #region Village Server 새로 추가

        /// <summary>
        /// Village packets are drained completely each frame, with no pop lock. The chat manager
        /// gets the first chance at each packet.
        /// </summary>
        private void ProcessVillagePacket()
        {
            if (Engine.Engine.Instance.VillageNetworkIsAlive == false)
            {
                return;
            }

            IPacket packet = Engine.Engine.Instance.VillageNetwork.PopSinglePacket();
            while (packet != null)
            {
                if (ProcessVillageChatPacket(packet) == false)
                {
                    this.ProcessVillagePacketInherit(packet);
                }

                packet = Engine.Engine.Instance.VillageNetwork.PopSinglePacket();
            }
        }

        private bool ProcessVillageChatPacket(IPacket packet)
        {
            return Engine.Engine.Instance.ChatManager.ProcessVillagePacket(packet);
        }
		#endregion Village Server 새로 추가

        /// <summary>
        /// Does nothing when UIContainer is null. Ranker events show a blessing notice outside Camp
        /// and are then registered. Notify events show their text outside Camp and return without
        /// being registered. Every other type goes straight to registration, and then the event UI
        /// is refreshed.
        /// </summary>
        private void EventNotifyPacketProcess(EventNotifyPacket packet)
        {
            //캠프에서 UIContainer 가 NULL 이다.
            //Local 에서도 NULL 체크와 쓰는 부분이 일치하지 않아서 처리했던 부분, 서버 - Local 적용하면 괜찮다.
            //UIContainer 가 NULL 일 수 있음
            Common.IEngine engine = Engine.Engine.Instance;
            if (engine.UIContainer != null)
            {
                //녹스 축복 표시
                //허가를 받지 않은 서버 적용 DEF/ATK (Rank 이벤트) - 임시적으로 처리함
                if (packet.EventInfo.ServerEventType == ServerEventType.Ranker)
                {
                    if (engine.SceneLogicType != SceneLogicType.Camp)
                    {
                        engine.UIContainer.CreateBlessNotice(false, UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessActiveBuffNotice), null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
                    }
                }
                //Event Notify 라고 나오는 부분.
                //캠프에서는 Notice 화면을 띄우지 않으므로 추가한 부분
                else if (packet.EventInfo.ServerEventType == ServerEventType.Notify)
                {
                    if (engine.SceneLogicType != SceneLogicType.Camp)
                    {
                        engine.UIContainer.CreateNotice(false, packet.EventInfo.Notify, null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
                    }
                    return;
                }

                engine.EventInfoManager.Add(packet.EventInfo);
                // Apply stat down debuff for newly added debuff, not for already infected.
                if (engine.SceneLogicType != SceneLogicType.Camp)
                {
                    // Outside Camp, time options taken from the event manager are added to the
                    // wrapper and applied to the player. An empty result leaves the player
                    // untouched.
                    TimeOptionInfo[] options = engine.EventInfoManager.ExtractTimeOptionInfos();
                    if (options.Length > 0)
                    {
                        m_timeOptionManagerWrap.AddRange(options);
                        m_timeOptionManagerWrap.ApplyAll(Engine.Engine.Instance.Player);
                    }
                }

                engine.EventUIManager.OnUpdateEvents();
            }
        }

        /// <summary>
        /// Moves the sender into the request list and out of the random list. The notice appears
        /// only when a HUD is found under m_attachComponent.
        /// </summary>
        private void FriendInviteNotifyConfirm(FriendInviteNotifyPacket packet)
        {
            string playerName = packet.FriendInfo.CreatureName; //송신자를 출력 해 준다.

            HUDScene hudScene = m_attachComponent.GetComponentInChildren<HUDScene>();
            if (hudScene != null)
            {
                hudScene.setNoticeLabel(0, playerName + UIStringDatas.GetStringData(UIStringDatas.StringData.RequestAddToFriendList, new object[0]));
            }

            Engine.Engine.Instance.FriendsManager.Add(FriendListType.RequestFriendList, new WarppedFriendInfo(packet.FriendInfo));
            Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RandomList, new WarppedFriendInfo(packet.FriendInfo));
        }//end FriendInviteNotifyConfirm

        /// <summary>
        /// The new friend goes into the friend list and is removed from the invited, request and
        /// random lists.
        /// </summary>
        private void FriendAccetpNotifyPacket(FriendAcceptNotifyPacket packet)
        {
            string playerName = packet.FriendInfo.CreatureName; //송신자를 출력 해 준다.

            HUDScene hudScene = m_attachComponent.GetComponentInChildren<HUDScene>();
            if (hudScene != null)
            {
                hudScene.setNoticeLabel(0, playerName + UIStringDatas.GetStringData(UIStringDatas.StringData.ConfirmAddToFriendList, new object[0]));
            }

            Engine.Engine.Instance.FriendsManager.Add(FriendListType.FriendList, new WarppedFriendInfo(packet.FriendInfo));
            Engine.Engine.Instance.FriendsManager.Remove(FriendListType.InvitedFriendList, new WarppedFriendInfo(packet.FriendInfo));
            Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RequestFriendList, new WarppedFriendInfo(packet.FriendInfo));
            Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RandomList, new WarppedFriendInfo(packet.FriendInfo));
        }//end FriendAccetpNotifyPacket

        /// <summary>
        /// The name is looked up from the matching list before removal so the notice can show it.
        /// Removal uses a FriendInfo that carries only the target user ID.
        /// </summary>
        private void FriendInviteCanceledNotifyPacket(FriendInviteCanceledNotifyPacket packet)
        {
            UserID targetUserID = packet.TargetUserID;
            HUDScene hudScene = m_attachComponent.GetComponentInChildren<HUDScene>();

            FriendInfo friendInfo = new FriendInfo();
            friendInfo.UserID = targetUserID;

            WarppedFriendInfo warppedFriendInfo;

            // IsSentInvite chooses the list. True means an invite this user sent was declined;
            // false means a received invite was withdrawn.
            if (packet.IsSentInvite == true)    //거절 한 경우
            {
                warppedFriendInfo = Engine.Engine.Instance.FriendsManager.IndexToFriendInfo(FriendListType.InvitedFriendList, targetUserID);
                if (hudScene != null)
                {
                    hudScene.setNoticeLabel(0, warppedFriendInfo.m_info.CreatureName + UIStringDatas.GetStringData(UIStringDatas.StringData.DeniedFriendRequest, new object[0]));
                }
                Engine.Engine.Instance.FriendsManager.Remove(FriendListType.InvitedFriendList, new WarppedFriendInfo(friendInfo));
            
            }//end if IsSentInvite == true 거절 한 경우 * 받는 사람이 거절
            
            else //관리자가 삭제 한 경우, 받는 사람 기준
            {
                warppedFriendInfo = Engine.Engine.Instance.FriendsManager.IndexToFriendInfo(FriendListType.RequestFriendList, targetUserID);
                if (hudScene != null)
                {
                    hudScene.setNoticeLabel(0, warppedFriendInfo.m_info.CreatureName + UIStringDatas.GetStringData(UIStringDatas.StringData.CancelFriendInvited, new object[0]));
                }
                Engine.Engine.Instance.FriendsManager.Remove(FriendListType.RequestFriendList, new WarppedFriendInfo(friendInfo));
            }//end else 관리자가 강제로 삭제 한 경우, 받는 사람 기준
        }//end FriendInviteCanceledNotifyPacket

        /// <summary>
        /// Removes the friend from the friend list using a FriendInfo that carries only the user
        /// ID.
        /// </summary>
        private void FriendDeletedNorifyPacket(FriendDeletedNotifyPacket packet)
        {
            //삭제 했다.. 그 내용이 전달 된다.
            UserID friendUserID = packet.FriendUserID;
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.UserID = friendUserID;   //이녀석의 정보를 들려주고 친구 리스트에서 "삭제"한다.
            Engine.Engine.Instance.FriendsManager.Remove(FriendListType.FriendList, new WarppedFriendInfo(friendInfo));
        }//end FriendDeletedNorifyPacket

        /// <summary>
        /// The packet is stored and the entrance dialog is shown only when a HUD exists. Confirming
        /// calls ConfirmInvite and declining calls DenineInvite.
        /// </summary>
        void OnBattleInviteNotify(BattleFriendInviteNotifyPacket packet)
        {
            HUDScene hudScene = m_attachComponent.GetComponentInChildren<HUDScene>();
            if (hudScene != null)
            {
                this.invitedPacket = packet;
                Engine.Engine.Instance.UIContainer.CreatePartyEntranceNoticeDialog(packet.CreatureName, packet.MapID, ConfirmInvite, DenineInvite);
            }
        }

        private void SetShopEventDataNotifyReceive(ShopProductOpenNotifyPacket packet)
        {
            Engine.Engine.Instance.ShopDataManager.ProcessPacketShopProductStateInfos(packet.ShopProductOpenInfos);
        }

        /// <summary>
        /// If the dungeon cannot be opened or the inventory is too full, the invite is declined by
        /// sending the cancel packet. Otherwise four blessing flags are read from stageBlessArray,
        /// which needs at least four elements, and the combat level loads with the inviter's user
        /// and room IDs.
        /// </summary>
        protected virtual void ConfirmInvite(CombatTicketType ticketType, bool[] stageBlessArray)
        {
            MapTable.MapInfo mapInfo = MapTable.Get(this.invitedPacket.MapID);

            if (!MapTable.IsCanOpenDungeon(mapInfo) || !CheckInventoryEmptyArea(mapInfo.CombatType))
            {
                DenineInvite();
                return;
            }
            Engine.Engine.Instance.SetStageBlessEnable(stageBlessArray[0], stageBlessArray[1], stageBlessArray[2], stageBlessArray[3], mapInfo.CombatType);
            Engine.Engine.Instance.LoadCombatLevel(this.invitedPacket.MapID, this.invitedPacket.UserID, this.invitedPacket.RoomID, true, ticketType);
        }

        /// <summary>
        /// Only EliteRaid and Exploration have an inventory requirement, each read from the
        /// FormulaTable. Every other type passes. Example: a need of 5 with 3 free slots returns
        /// false and shows the not-enough-space dialog.
        /// </summary>
        private bool CheckInventoryEmptyArea(CombatType combatType)
        {
            bool isCanEnterDungeon = true;
            int remainInventoryCount = Engine.Engine.Instance.InventoryManager.RemainInventoryCount;

            if (combatType == CombatType.EliteRaid)
            {
                int CheckValue = FormulaTable.Get(FormulaDataTitle.RaidModeNeedInventoryCount).Value;
                if (remainInventoryCount < CheckValue)
                {
                    isCanEnterDungeon = false;
                }

                if (!isCanEnterDungeon)
                {
                    Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Notice, new object[0]),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm, new object[0]),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughInventoryArea, new object[0]),
                        null, -1f, string.Empty, true, false, false);
                }
            }
            else if (combatType == CombatType.Exploration)
            {
                int CheckValue = FormulaTable.Get(FormulaDataTitle.ExploreDungeonModeNeedInventoryCount).Value;
                if (remainInventoryCount < CheckValue)
                {
                    isCanEnterDungeon = false;
                }

                if (!isCanEnterDungeon)
                {
                    Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Notice, new object[0]),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm, new object[0]),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughInventoryArea, new object[0]),
                        null, -1f, string.Empty, true, false, false);
                }
            }

            return isCanEnterDungeon;
        }

        /// <summary>
        /// Tells the server the invite was declined, echoing the village server ID, user ID and
        /// name from the stored invite.
        /// </summary>
        void DenineInvite()
        {
            Util.DevLog("거절"); //게임 중을 제외한 모든 유저에게 거절됨.

            BattleFriendInviteCancelPacket BFriend = new BattleFriendInviteCancelPacket();
             BFriend.VillageServerID = this.invitedPacket.VillageServerID;
             BFriend.UserID = this.invitedPacket.UserID;
             BFriend.CreatureName = this.invitedPacket.CreatureName;
             Engine.Engine.Instance.Network.Send(BFriend, true); 
        }//end DenineInvite

        private void MissionAvailableRewardUpdateRecieved(MissionAvailableRewardUpdatePacket packet)
        {
            //<<Mission_QuestBook come True 확인
            ProcessQuestComplete(packet.RewardAvailableMissions);
        }

        /// <summary>
        /// Quest-book missions are collected into a new list, except those whose condition key is
        /// "Mission_Clear". That list replaces Engine.QuestCompleteList even when it is empty.
        /// Diary missions with a usable name are queued for notices. Other mission types are
        /// ignored.
        /// </summary>
        private void ProcessQuestComplete(MissionInfoKey[] rewardAvailableMissions)
        {
            List<MissionQuestBookInfo> questCompleteList = new List<MissionQuestBookInfo>();
            for (int i = 0; i < rewardAvailableMissions.Length; i++)
            {
                switch(rewardAvailableMissions[i].MissionType)
                {
                    case MissionType.MISSION_TYPE_QUEST_BOOK:
                        MissionQuestBookInfo questBook = MissionTable.GetMissionQuestBookInfo(rewardAvailableMissions[i].ID.RawValue);
                        if(questBook != null)
                        {
                            if(questBook.ConditionInfo.Key != "Mission_Clear")
                            {
                                questCompleteList.Add(questBook);
                            }
                        }
                        break;
                    case MissionType.MISSION_TYPE_DIARY:
                        MissionDiaryInfo diaryInfo = MissionTable.GetDiaryInfo(rewardAvailableMissions[i].ID);
                        if( diaryInfo == null )
                        {
                            // A missing diary entry is logged and skipped; the loop goes on with
                            // the next mission.
                            Debug.LogErrorFormat("can not GetDiaryInfo({0})", rewardAvailableMissions[i].ID);
                        }
                        else
                        {
                            #region 도전 과제 & 칭호
                            // 해당 도전 과제가 무슨 종류인지 확인
                            MissionDiaryCategory category = diaryInfo.Category;
                            string missionName = MissionTable.GetMissionName(rewardAvailableMissions[i].ID);   // 도전 과제 & 칭호
                            // A null or whitespace-only name is logged and produces no notice.
                            if (missionName == null || string.IsNullOrEmpty(missionName.Trim()) == true)
                            {
                                Debug.LogWarningFormat("{0}: type:{1} id:{2}", i, rewardAvailableMissions[i].MissionType.ToString(), rewardAvailableMissions[i].ID.RawValue);
                            }
                            else
                            {
                                QuestClearInfo clearInfo = new QuestClearInfo(missionName, rewardAvailableMissions[i].MissionType, category);
                                m_questCompleteStrQueue.Enqueue(clearInfo);
                            }
                            #endregion
                        }
                        break;
                }
            }
            Engine.Engine.Instance.QuestCompleteList = questCompleteList;
            // Starts the notice chain. If the queue is empty, nothing is shown.
            MissionCompleteListDelete();
        }

        /// <summary>
        /// Shows one notice per call and passes itself as the close callback, so each 1.5-second
        /// notice triggers the next. Example: three queued entries give three notices in a row.
        /// ProcessQuestComplete queues only diary-type entries; the quest-book branch covers
        /// entries queued elsewhere.
        /// </summary>
        public virtual void MissionCompleteListDelete()
        {
            if (m_questCompleteStrQueue == null || m_questCompleteStrQueue.Count == 0)
            {
                return;
            }

            //맨 처음꺼 꺼내기
            QuestClearInfo questClearInfo = m_questCompleteStrQueue.Dequeue();
            string message;
            if (questClearInfo.m_missionType == MissionType.MISSION_TYPE_QUEST_BOOK)
            {
                message = questClearInfo.m_questName + " " + UIStringDatas.StringData.MissionClear.ToString();
            }
            else
            {
                // Diary-category entries use the achievement format with the name as argument.
                // Other categories append the title-clear text to the name.
                if (questClearInfo.m_missionDiaryCategory == MissionDiaryCategory.Diary)
                {
                    message = UIStringDatas.GetString(UIStringDatas.StringData.AchievementClear, questClearInfo.m_questName);
                }
                else
                {
                    message = questClearInfo.m_questName + " " + UIStringDatas.GetString(UIStringDatas.StringData.TitleClear);
                }
            }
            
            //사라지도록 하기
            m_attachComponent.CreateNotice(false, message, MissionCompleteListDelete, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
        }

        /// <summary>
        /// Fades music out over 0.4 s, waits 0.2 s, and blocks the screen for playSec + 1 seconds.
        /// It turns off the UI and show-window cameras and makes the main camera render every
        /// layer. Saved masks are restored afterwards. Example: playSec 5 blocks the screen for 6
        /// s.
        /// </summary>
        public IEnumerator StartScenePlay(float playSec, float blockCancelSec, System.Action onComplete, params EventReceiveSocket[] abortEventSockets)
        {
            AudioController.PauseMusic(0.4f);

            yield return new WaitForSeconds(0.2f);

            Engine.Engine.Instance.UIContainer.BlockScreen(false, 0, playSec + 1.0f, null, null);

            Camera camUI = NGUITools.FindInParents<Camera>(Engine.Engine.Instance.UIContainer.gameObject);
            // Each nullable remembers a camera's original mask. Only cameras that were actually
            // changed are restored at the end.
            int? camUICullingMask = null;
            if (camUI != null)
            {
                camUICullingMask = camUI.cullingMask;
                camUI.cullingMask = 0;
                camUI.enabled = false;
            }

            Camera camShowWindow = null;
            int? camShowWindowCullingMask = null;
            ShowWindowScript showWindow = GameObject.FindObjectOfType<ShowWindowScript>();
            if (showWindow != null)
            {
                camShowWindow = showWindow.GetComponent<Camera>();
                if (camShowWindow != null)
                {
                    camShowWindowCullingMask = camShowWindow.cullingMask;
                    camShowWindow.cullingMask = 0;
                    camShowWindow.enabled = false;
                }
            }

            Camera camMain = Camera.main;
            int? camMainCullingMask = null;
            if (camMain != null)
            {
                camMainCullingMask = camMain.cullingMask;
                camMain.cullingMask = ~0;
            }

            // Starts at 0.2 to count the WaitForSeconds above toward playSec. The loop then adds
            // the engine's delta time each frame.
            float curPlaySec = 0.2f;
            while (curPlaySec < playSec)
            {
                if (IsCancelScenePlay(curPlaySec, blockCancelSec))
                {
                    break;
                }

                curPlaySec += Engine.Engine.Instance.DeltaTime;
                yield return null;
            }

            // The abort sockets fire both when the scene runs out and when the player cancels it.
            if (abortEventSockets != null)
            {
                for (int i = 0; i < abortEventSockets.Length; ++i)
                {
                    abortEventSockets[i].Activate(Engine.Engine.Instance.Player, gameObject);
                }
            }

            Engine.Engine.Instance.Camera.StopCameraAnimation();
            
            AudioController.UnpauseMusic(0.0f);
            if (camMainCullingMask.HasValue)
            {
                camMain.cullingMask = camMainCullingMask.Value;
            }

            if (camShowWindowCullingMask.HasValue)
            {
                camShowWindow.cullingMask = camShowWindowCullingMask.Value;
                camShowWindow.enabled = true;
            }

            if (camUICullingMask.HasValue)
            {
                camUI.cullingMask = camUICullingMask.Value;
                camUI.enabled = true;
            }

            Engine.Engine.Instance.UIContainer.GetDimmer.enabled = false;

            if (onComplete != null)
            {
                onComplete.Invoke();
            }
        }

        /// <summary>
        /// No cancel is possible before blockCancelSec. In the editor and standalone builds, a
        /// press of mouse button 0, 1 or 2 in this frame cancels. On other platforms any active
        /// touch cancels.
        /// </summary>
        private bool IsCancelScenePlay(float curPlaySec, float blockCancelSec)
        {
            if (curPlaySec < blockCancelSec)
            {
                return false;
            }

            if (Util.IsEditor || Util.IsStandalone)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (Input.GetMouseButtonDown(i) == true)
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                return Input.touchCount > 0;
            }
        }

        /// <summary>
        /// Receives village packets the chat manager did not handle. The base version ignores them.
        /// </summary>
        protected virtual void ProcessVillagePacketInherit(IPacket packet)
        {
        }

        /// <summary>
        /// Sends a multi-battle cancel request. The confirm reply goes to OnCancelConfirm.
        /// </summary>
        protected void OnExitWaitRoom()
        {
            PacketBoomerangForGameServer<MultiBattleCancelRequestPacket, MultiBattleCancelConfirmtPacket>
                boomerang = new PacketBoomerangForGameServer<MultiBattleCancelRequestPacket, MultiBattleCancelConfirmtPacket>(new MultiBattleCancelRequestPacket());
            StartCoroutine(boomerang.Go(this, OnCancelConfirm, true));
        }

        /// <summary>
        /// On success, stores the rest time and leaves for the village or campfire. A failed
        /// confirm leaves the scene as it is.
        /// </summary>
        private void OnCancelConfirm(MultiBattleCancelConfirmtPacket packet)
        {
            if(packet.IsSuccess)
            {
                Engine.Engine.Instance.RestManager.RestTime = packet.RestSeconds;
                OnGotoVillage();
            }
        }
        
        protected void OnBattleEndFail(PacketBoomerangResult result)
        {
            OnGotoVillage();
        }

        /// <summary>
        /// LocalDataContainer.IsVillageState chooses between the village scene and the campfire
        /// map.
        /// </summary>
        protected void OnGotoVillage()
        {
            Debug.Log("OnGotoVillage");
            
            if (LocalDataContainer.IsVillageState)
            {
                Engine.Engine.Instance.LoadPeaceLevel("SceneVillage_R", true);
            }
            else
            {
                Engine.Engine.Instance.LoadPeaceLevel("Campfire_Map_R", true);
            }
        }

        protected void OnGotoPartyCamp()
        {
            Engine.Engine.Instance.LoadPeaceLevel("Party_Camp", true);
        }

        protected virtual void OnGotoSelectPC()
        {
            Engine.Engine.Instance.LoadPeaceLevel("Character_Select_Stage", true);
        }
        
        /// <summary>
        /// Escape is handled in priority order: reveal hidden UI, ignore while the UI camera is
        /// disabled (as during a cutscene), close the chat window, slide the menu bar back, then
        /// handle the quit dialog. DialogManager.PopList and the better-equip clear run before the
        /// chat check. PopList's result decides the last step.
        /// </summary>
        protected virtual void CheckQuitButton()
        {
            if (IsPressBackButton() == false)
            {
                return;
            }

            if (Engine.Engine.Instance.IsHideUI)
            {
                Engine.Engine.Instance.IsHideUI = false;
                return;
            }

            Camera camUI = NGUITools.FindInParents<Camera>(Engine.Engine.Instance.UIContainer.gameObject);
            if (camUI != null && camUI.isActiveAndEnabled == false)
            {
                return;
            }

            bool isEmpty = DialogManager.PopList();
            Engine.Engine.Instance.InventoryManager.BetterEquipedItemClear();

            ChatDialog chatDialog = Engine.Engine.Instance.UIContainer.GetChatDialog;
            if (chatDialog != null && chatDialog.NowChatWindowState)
            {
                chatDialog.NowChatWindowState = false;
                return;
            }
            
            CommonMenuBar commonMenuBar = Engine.Engine.Instance.UIContainer.GetCommonMenuBar;
            if( commonMenuBar != null )
            {
                if (commonMenuBar.isSlideIn)
                {
                    commonMenuBar.Slide(false);
                    return;
                }
            }
            
            if (isEmpty)
            {
                if (m_quitDialog != null)
                {
                    CloseQuitDialog();
                }
                else
                {
                    // No quit prompt appears while a tutorial is running.
                    if (Engine.Engine.Instance.TutorialGuideManager.TutorialStarted)
                    {
                        return;
                    }

                    // Confirming this dialog calls OnQuitConfirmByBackButton, which closes the
                    // quit dialog and quits the application.
                    Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.GameEndBtn, new object[0]),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.EndGameBtn, new object[0]),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.AskEndGame, new object[0]),
                    OnQuitConfirmByBackButton, -1f, string.Empty, true, false, false);
                }
            }
        }

        protected bool IsPressBackButton()
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }

        private void CloseQuitDialog()
        {
            if (m_quitDialog != null)
            {
                Destroy(m_quitDialog.gameObject);
                m_quitDialog = null;
            }
        }

        private void OnQuitConfirmByBackButton()
        {
            CloseQuitDialog();
            Application.Quit();
        }

        private void OnQuitCancelByBackButton()
        {
            CloseQuitDialog();
        }

        /// <summary>
        /// Skipped when OnApplicationQuit has already run, leaving shutdown to
        /// Engine.ApplicationQuit. Otherwise the derived cleanup runs before the repositories are
        /// cleared. Then input and auto-play flags are reset and pending asset deletes are flushed.
        /// </summary>
        void OnDestroy()
        {
            if (m_applicationQuit == true)
            {
                return;
            }

            AssetBundleUtil.SafeDestroyAssetHandles(ref m_preloadAssetHandles);

            this.OnDestoryInherit();

            Engine.Engine.Instance.CreatureRepository.Clear();
            Engine.Engine.Instance.CreatureRepository = null;

            Engine.Engine.Instance.TriggerRepository.Clear();
            Engine.Engine.Instance.TriggerRepository = null;

            Engine.Engine.Instance.IsAutoPlay = false;
            Engine.Engine.Instance.IsAutoSkill = false;
            Engine.Engine.Instance.IsPaused = false;
            Engine.Engine.Instance.ButtonPressed = false;
            Engine.Engine.Instance.AttackButtonPressed = false;
            Engine.Engine.Instance.AdditionalAudioController = null;
            Engine.Engine.Instance.IsExplorationAutoMove = false;
            Engine.Engine.Instance.IsExplorationAutoPointMove = false;

            // 2014/12/12; 시나리오 게임에 이어 메인 게임에서도 AssetManager 초기화할 수 있게 처리
            Engine.Engine.Instance.AssetManager.ReleaseHoldedAssets();
            Engine.Engine.Instance.AssetManager.FlushDeleteRequests();
            AssetBundleManager.FlushDeleteRequests(false);
        }

        /// <summary>
        /// Default cleanup clears Engine.Core. An override that does not call the base leaves it
        /// set.
        /// </summary>
        protected virtual void OnDestoryInherit()
        {
            Engine.Engine.Instance.Core = null;
        }

        /// <summary>
        /// The same Failed text is passed for all three error messages of the request. A successful
        /// reply opens the character info dialog.
        /// </summary>
        public void RequestCharacterInfo(UserID friendUserID, ClassID classId)
        {
            string errorString = UIStringDatas.GetStringData(UIStringDatas.StringData.Failed, new object[0]);
            UserCreatureInfoRequestPacket request = new UserCreatureInfoRequestPacket(friendUserID);
            request.ClassID = classId;
            PacketBoomerangForGameServer<UserCreatureInfoRequestPacket, UserCreatureInfoConfirmPacket> userCreatureInfoPacketBoomerang
                = new PacketBoomerangForGameServer<UserCreatureInfoRequestPacket, UserCreatureInfoConfirmPacket>(request, errorString, errorString, errorString);
            StartCoroutine(userCreatureInfoPacketBoomerang.Go(this, OnConfirmShowCreatureInfo, true));
        }

        private void OnConfirmShowCreatureInfo(UserCreatureInfoConfirmPacket packet)
        {
            // A failed reply only writes an editor debug log; no dialog is shown.
            if(packet.Success)
            {
                this.CreateCharacterInfoDialog(packet.CreatureInfo, packet.CreatureRankingInfo, packet.CreatureInfo.GuildName);
            }
            else
            {
                Util.EditorDebugModeLog("CreatureInfo View Failed");
            }
        }

        /// <summary>
        /// The dialog is created in the BlockScreen callback, so it appears after the screen block
        /// is set up.
        /// </summary>
        public void CreateCharacterInfoDialog(CreatureInfo target, CreatureRankingInfo rankingInfo, string guildName)
        {
            Engine.Engine.Instance.UIContainer.BlockScreen(true, 0, null, ()=>
            {
                Engine.Engine.Instance.UIContainer.CreateCharacterInfoDialog(target, rankingInfo, guildName, null, null);
            });
        }

        /// <summary>
        /// The flag is set before the engine's quit handling, so the OnDestroy calls that follow
        /// skip the scene teardown.
        /// </summary>
        void OnApplicationQuit()
        {
            m_applicationQuit = true;
            //코어에서 어플리케이션 종료 시 하고자 하는 기능을 수행하도록 함
            if (Engine.Engine.Instance != null)
            {
                Engine.Engine.Instance.ApplicationQuit();
            }
        }

        /// <summary>
        /// Steps the UDW connect enumerator by hand, one frame per step. Codes "0" and "-1" let
        /// play continue. Any other code logs out, closes the game connection when it is alive, and
        /// shows the result message. Confirming that message loads the booting scene.
        /// </summary>
        IEnumerator CheckUDW()
        {
            UDW udw = new UDW();
            IEnumerator connect = udw.Connect(Config.UdwState, Config.ServerURL, Config.PatchServerURL, ExecuteVersion.GetVersionString());
            while (connect.MoveNext())
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(udw.GetError()) == false)
            {
                Debug.LogError(udw.GetError());
                yield return null;
            }

            UDW.Result result = udw.GetResult();
            Util.DevLogFormat("udw state: {0}", result.Code);

            if (result.Code != "0" && result.Code != "-1") //"-1"은 얼리유저라는 뜻.
            {
                if (Engine.Engine.Instance.NetworkIsAlive)
                {
                    Engine.Engine.Instance.Network.Send(new LogoutPacket(), true);
                    Engine.Engine.Instance.Network.Close();
                }

                Engine.Engine.Instance.UIContainer.LoadingWaitingDialogDestroy(string.Empty);
                Engine.Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice, new object[0]),
                      UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm, new object[0]), result.Msg, AssetBundleUtil.LoadBootingScene, -1f, string.Empty, false, true, true);

            }
        }

        void OnApplicationPause(bool pause)
        {
            Util.DevLogFormat("udw: OnApplicationPause {0}", pause);
        }

        /// <summary>
        /// Default does nothing. Derived scenes override it to react to the village authorization
        /// confirm.
        /// </summary>
        public virtual void OnEnterVillageConfirm(AuthorizeVillageConfirmPacket confirm, int villageId, bool showNotice)
        {
        }
    }
}
