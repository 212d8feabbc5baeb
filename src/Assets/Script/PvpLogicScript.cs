/*
 * Runs a one-on-one league PvP match on the client. While a waiting UI is shown, the assets for
 * every player class stay loaded. When member info arrives from the server, or at once for an
 * async battle against a stored opponent, both fighters are spawned, their stats are balanced and
 * the match starts. A server-synced match sends a ready request and waits for the server's start
 * and end packets. An AI-played match judges deaths or HP at timeout locally and reports the
 * result through a request/confirm round trip. Both paths end in OnBattleEnd, which shows the
 * result scene after a delay, while State moves Waiting, Started, Finished, Completed.
 */
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script
{
    public class PvpLogicScript : MultiBattleLogicScript
    {
        /// <summary>
        /// Inside namespace Assets.Script the bare name Engine would resolve to the
        /// Assets.Script.Engine namespace; this nested class makes every Engine.Instance in this
        /// file reach the singleton instead.
        /// </summary>
        private static class Engine { public static Assets.Script.Engine.Engine Instance { get { return Assets.Script.Engine.Engine.Instance; } } }
        /// <summary>
        /// Point the enemy fighter is moved to when the result scene is shown, paired with the
        /// inherited m_stageClearTarget used for the local player.
        /// </summary>
        public DummyTargetScript m_enemyPlayerStageClearTarget;
        public Material m_watingBgMaterial;

        private PvpWaitingUI m_waitingUI;
        protected PvpSide m_pvpSide;
        /// <summary>
        /// Outcome used by AI-played matches. It starts as Fail, which OnBattleEnd treats like a
        /// loss, and it is set either by OnTimeOver or by the Finished branch of
        /// ProcessFinishLevel.
        /// </summary>
        private MultiBattleResult m_aiBattleResult = MultiBattleResult.Fail;
        private CreatureScript m_enemyPlayer;
        /// <summary>
        /// Set in PrepareToStartGame; when true the enemy is driven by local AI, network sync is
        /// off and the end of the match is decided on this client.
        /// </summary>
        private bool m_aiPlay;
        /// <summary>
        /// Holds assets for all player classes from InitInherit until PrepareToStartGame releases
        /// the unused ones; the rest are released in OnDestoryInherit.
        /// </summary>
        private readonly AllPlayerAssetHolder m_allPlayerAssetHolder = new AllPlayerAssetHolder();
        /// <summary>
        /// Handle from the control lock taken in PrepareToStartGame; StartGame unlocks it and
        /// clears it so the unlock happens once.
        /// </summary>
        private Handle m_userControlLockHandle = null;
        /// <summary>
        /// Kept from PrepareToStartGame only to hand the opponent's info to the result scene.
        /// </summary>
        private CreatureInfo m_enemyInfo;
        /// <summary>
        /// Both icon URLs are filled only in OnMemberJoin and pushed to the HUD in
        /// PrepareToStartGame; if no join packet arrived they are still null there.
        /// </summary>
        private string m_allieLeagueIconSpriteURL;
        private string m_enemyLeagueIconSpriteURL;

        protected override CombatType GetCombatType() { return CombatType.PvPLeague; }

        void OnReady()
        {
        }

        void OnRevenge()
        {
        }

        void OnRetry()
        {
        }

        public string AllieName
        {
            get
            {
                return Engine.Instance.Player.Name;
            }
        }

        public string EnemyName
        {
            get
            {
                // m_enemyPlayer is null until CreateEnemyPlayer runs, so this and EnemyHpGauge may
                // only be read after PrepareToStartGame.
                return m_enemyPlayer.Name;
            }
        }

        public float AllieHpGauge
        {
            get
            {
                return Engine.Instance.Player.HpRate;
            }
        }

        public float EnemyHpGauge
        {
            get
            {
                return m_enemyPlayer.HpRate;
            }
        }

        /// <summary>
        /// WaitingState comes first so UpdateInherit skips the gauges, and the assets are held
        /// before either class is known. InitWaitingUI runs last because for an async battle it
        /// already starts match preparation.
        /// </summary>
        protected override void InitInherit()
        {
            base.InitInherit();

            WaitingState();
            // Default for synced matches; PrepareToStartGame switches this to SyncTo.None when the
            // match is AI-played.
            Engine.Instance.HasToSync = SyncTo.GameServer;

            m_allPlayerAssetHolder.Hold();

            InitWaitingUI();
        }

        void InitWaitingUI()
        {
            m_waitingUI = new PvpWaitingUI(m_showWindowCameraPrefab, m_watingBgMaterial, m_attachComponent, OnReady, OnExitWaitRoom );

            CombatType combatType = Engine.Instance.CombatType;
            // An async battle has no matchmaking: the opponent is already stored on Engine, so the
            // join is shown with zero league class, ranking and streak, and preparation starts
            // directly. Other types report loading complete and wait for the server's packets.
            if (combatType == CombatType.AsyncBattle)
            {
                CreatureInfo otherCreatureInfo = Engine.Instance.AsyncBattleOpponentCreatureInfo;
                m_waitingUI.OnOtherPlayerJoin(0, 0, 0, otherCreatureInfo);

                StartAsyncPvp();
            }
            else
            {
                NotifyLoadingComplete();
            }
        }

        protected override void UpdateInherit()
        {
            base.UpdateInherit();

            // Gauges are only written outside Waiting, when both fighters exist; the HUD scene may
            // still be missing, in which case the frame is skipped.
            if (State != BattleLogicScript.ProgressState.Waiting)
            {
                if (m_combatUI.CombatHUDScene == null)
                {
                    return;
                }

                CombatHUDScene.SetAllieGauge(AllieHpGauge);
                CombatHUDScene.SetEnermyGauge(EnemyHpGauge);
            }
        }


        /// <summary>
        /// The base class gets first chance at the packet; a true return means it was consumed here
        /// or there, and false leaves it unhandled.
        /// </summary>
        protected override bool ProcessPacketInherit(IPacket packet)
        {
            if (base.ProcessPacketInherit(packet)) return true;

            switch (packet.ID)
            {
                case PacketID.MultiBattlePvpLeagueMemberInfo:
                    OnPvpMemberInfo((MultiBattlePvpLeagueMemberInfoPacket)packet);
                    return true;

                case PacketID.MultiBattlePvpLeagueStart:
                    OnPvpStart((MultiBattlePvpLeagueStartPacket)packet);
                    return true;

                case PacketID.MultiBattlePvpLeagueEnd:
                    OnMultiBattlePvpLeagueEnd((MultiBattlePvpLeagueEndPacket)packet);
                    return true;

                case PacketID.RankingLeagueCancelNotify:
                    // A cancelled ranking league sends the player straight back to the village,
                    // whatever the current state.
                    OnGotoVillage();
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Joins arriving after PrepareToStartGame has disposed the waiting UI are ignored. The
        /// local icon comes from the player's own league info, with fixed fallback arguments (3, 0)
        /// when none is loaded.
        /// </summary>
        protected override void OnMemberJoin(MultiBattleMemberJoinPacket packet)
        {
            if (m_waitingUI == null)
            {
                return;
            }
            RankingLeagueInfo asyncPVPLeagueInfo = Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo;
            if ( asyncPVPLeagueInfo != null )
            {
                m_allieLeagueIconSpriteURL = UIDefines.GetPVPLeagueIcon(asyncPVPLeagueInfo.LeagueClass, asyncPVPLeagueInfo.Ranking);
            }
            else
            {
                m_allieLeagueIconSpriteURL = UIDefines.GetPVPLeagueIcon(3, 0);
            }
            m_enemyLeagueIconSpriteURL = UIDefines.GetPVPLeagueIcon(packet.OtherLeagueClass, packet.OtherRanking);
            m_waitingUI.OnOtherPlayerJoin(packet.OtherLeagueClass, packet.OtherRanking, packet.OtherSuccessiveWin, packet.OtherMember);
        }

        /// <summary>
        /// While waiting, only the waiting UI is told. During a started match a notice is shown and
        /// every creature not on the local team whose type is Player or Friend is destroyed; other
        /// states do nothing.
        /// </summary>
        protected override void OnMemberLeave(MultiBattleMemberLeavePacket packet)
        {
            if (State == ProgressState.Waiting)
            {
                if (m_waitingUI != null)
                {
                    m_waitingUI.OnOtherPlayerLeave();
                }
            }
            else if (this.State == ProgressState.Started)
            {
                Engine.Instance.CreateNotice(false, UIStringDatas.GetString(UIStringDatas.StringData.TargetOut));
                // IDs are gathered first and destroyed in a second loop, so nothing is destroyed
                // while Targets is being enumerated.
                List<NetID> removeCreatures = new List<NetID>();
                foreach (CreatureScript target in Engine.Instance.CreatureRepository.Targets)
                {
                    if (Util.IsNull(target))
                    {
                        continue;
                    }
                    if (target.IsMyTeam) continue;
                    if (target.CreatureType == CreatureType.Player || target.CreatureType == CreatureType.Friend)
                    {
                        removeCreatures.Add(target.NetID);
                    }
                }

                foreach (NetID targetCreatureNetID in removeCreatures)
                {
                    CreatureScript targetCreature = Engine.Instance.CreatureRepository.Get(targetCreatureNetID);
                    targetCreature.DestroyNow();
                }
            }
        }

        /// <summary>
        /// Public-room notifications are ignored in league PvP.
        /// </summary>
        protected override void MakePublicRoom(MatchMakePublicNotifyPacket packet)
        {
        }

        /// <summary>
        /// Server-sent end of a synced match. If the match is still waiting and no ready request
        /// was sent, it never began, so the client exits and locks packet popping instead of
        /// showing a result.
        /// </summary>
        void OnMultiBattlePvpLeagueEnd(MultiBattlePvpLeagueEndPacket packet)
        {
            Engine.Instance.UIContainer.KillNotice();
            if (State == ProgressState.Waiting && !m_sentReadyToStartRequest)
            {
                this.OnExit();
                Engine.Instance.PacketPopLocker.Locked = true;
                return;
            }

            SetLevelEndTime();
            RankingLeagueInfo rivalLeagueInfo = Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo;
            // The old ranking and score are read before the packet overwrites them. The score
            // delta passed on is new minus old, so 1200 becoming 1230 shows +30.
            int oldRank = rivalLeagueInfo.Ranking;
            long prRankScore = rivalLeagueInfo.RankScore;

            rivalLeagueInfo.RankScore = packet.RankingBattleResult.RankScore;
            rivalLeagueInfo.Ranking = packet.RankingBattleResult.Ranking;
            rivalLeagueInfo.SuccessiveWin = packet.RankingBattleResult.Successive_win;
            rivalLeagueInfo.TotalLose = packet.RankingBattleResult.LoseCount;
            rivalLeagueInfo.TotalWin = packet.RankingBattleResult.WinCount;
            // An empty ranker array from the server leaves the cached ranker list as it was.
            if (packet.RankingBattleResult.AsyncRankerInfo.Length != 0)
            {
                rivalLeagueInfo.LeagueRankerInfos = packet.RankingBattleResult.AsyncRankerInfo;
            }
            Engine.Instance.InventoryManager.CurrentHonor = packet.RankingBattleResult.HonorPoint;

            Engine.Instance.RestManager.RestTime = packet.RankingBattleResult.RestSeconds;

            string time = UIUnitConverter.SecondsToTime(GetLevelElapsedTime(10 * 1000 * 1000));
            OnBattleEnd(packet.Result, oldRank, packet.RankingBattleResult.Ranking, packet.RankingBattleResult.RankScore - prRankScore, packet.RankingBattleResult.Successive_win, time, packet.RankingBattleResult.RewardHonorPoint, packet.RankingBattleResult.CurrentLeagueClass);
        }

        /// <summary>
        /// Confirm for an AI-played ranking league end, reached through the request sent from
        /// ProcessFinishLevel or OnSendGiveUpPacket. It applies the same league updates as the
        /// server-ended path, but the outcome comes from m_aiBattleResult.
        /// </summary>
        void OnRankingLeagueEnd(RankingLeagueEndConfirmPacket packet)
        {
            Engine.Instance.UIContainer.KillNotice();
            if (State == ProgressState.Waiting && !m_sentReadyToStartRequest)
            {
                OnExit();
                Engine.Instance.PacketPopLocker.Locked = true;
                return;
            }

            SetLevelEndTime();
            RankingLeagueInfo rivalLeagueInfo = Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo;
            int oldRank = rivalLeagueInfo.Ranking;
            long prRankScore = rivalLeagueInfo.RankScore;
            rivalLeagueInfo.RankScore = packet.RankingBattleResult.RankScore;
            rivalLeagueInfo.Ranking = packet.RankingBattleResult.Ranking;
            rivalLeagueInfo.SuccessiveWin = packet.RankingBattleResult.Successive_win;
            rivalLeagueInfo.TotalLose = packet.RankingBattleResult.LoseCount;
            rivalLeagueInfo.TotalWin = packet.RankingBattleResult.WinCount;
            Engine.Instance.InventoryManager.CurrentHonor = packet.RankingBattleResult.HonorPoint;
            Engine.Instance.RestManager.RestTime = packet.RankingBattleResult.RestSeconds;
            if (packet.RankingBattleResult.AsyncRankerInfo.Length != 0)
            {
                rivalLeagueInfo.LeagueRankerInfos = packet.RankingBattleResult.AsyncRankerInfo;
            }

            string time = UIUnitConverter.SecondsToTime(GetLevelElapsedTime(10 * 1000 * 1000));
            OnBattleEnd(m_aiBattleResult, oldRank, packet.RankingBattleResult.Ranking, packet.RankingBattleResult.RankScore - prRankScore, packet.RankingBattleResult.Successive_win, time, packet.RankingBattleResult.RewardHonorPoint, packet.RankingBattleResult.CurrentLeagueClass);
        }

        /// <summary>
        /// Confirm for an async battle end. No ranking changes, so OnBattleEnd gets zeros for rank,
        /// score, streak, honor and league class. Unlike the league paths it exits whenever the
        /// state is still Waiting.
        /// </summary>
        void OnAsyncBattleEnd(AsyncBattleEndConfirmPacket packet)
        {
            if (State == ProgressState.Waiting)
            {
                OnExit();
                Engine.Instance.PacketPopLocker.Locked = true;
                return;
            }

            SetLevelEndTime();
            string time = UIUnitConverter.SecondsToTime(GetLevelElapsedTime(10 * 1000 * 1000));
            OnBattleEnd(m_aiBattleResult, 0, 0, 0, 0, time, 0, 0);

        }

        /// <summary>
        /// Common end of every match path. It completes the state, disables combat input and UI,
        /// then plays the outcome on both fighters, which needs m_enemyPlayer to exist. Lose and
        /// Fail both give a lose result. Cancel shows a notice whose confirm calls OnExit and shows
        /// no result scene.
        /// </summary>
        void OnBattleEnd(MultiBattleResult battleResult, int oldRank, int newRank, long rankScoreOffset, int successiveWin, string time, int honorPoint, int currentLeagueClass)
        {
            CompletedState();

            m_combatUI.Disable();
            Engine.Instance.UserControlHalt.LockHalt();
            this.OnGiveUpTransactionUnLock();

            BattleResultType brt = BattleResultType.Fail;

            switch (battleResult)
            {
                case MultiBattleResult.Win:
                    PlayWinSound();
                    brt = BattleResultType.Win;
                    Engine.Instance.Player.Victory(false, 1);
                    m_enemyPlayer.Lose();
                    break;
                case MultiBattleResult.Lose:
                case MultiBattleResult.Fail:
                    PlayLoseSound();
                    Engine.Instance.Player.Lose();
                    m_enemyPlayer.Victory(false, 1);
                    break;
                case MultiBattleResult.Cancel:
                    m_attachComponent.CreateNoticeDialog(0, UIStringDatas.GetString(UIStringDatas.StringData.Notice), UIStringDatas.GetString(UIStringDatas.StringData.Confirm), UIStringDatas.GetString(UIStringDatas.StringData.MatchCancel), OnExit, -1);
                    break;
            }

            // The result scene is opened by a coroutine after VictoryDelay seconds, so the win or
            // lose reactions above play first.
            if (battleResult != MultiBattleResult.Cancel)
                StartCoroutine(WaitAndShowResultUI(VictoryDelay, brt, oldRank, newRank, rankScoreOffset, successiveWin, time, honorPoint, currentLeagueClass));
        }

        /// <summary>
        /// Stops current music, then plays the first win sound as a one-shot effect and the second
        /// as finish music; each step is skipped when its name is null or empty. PlayLoseSound does
        /// the same with the lose sounds.
        /// </summary>
        private void PlayWinSound()
        {
            Engine.Instance.StopMusic();
            if (string.IsNullOrEmpty(Engine.Instance.DataManager.m_pvpWinSound1) == false)
            {
                AudioController.Play(Engine.Instance.DataManager.m_pvpWinSound1, Options.SfxVolume, 0f, 0f);
            }
            if (string.IsNullOrEmpty(Engine.Instance.DataManager.m_pvpWinSound2) == false)
            {
                Engine.Instance.PlayFinishMusic(Engine.Instance.DataManager.m_pvpWinSound2);
            }
        }

        private void PlayLoseSound()
        {
            Engine.Instance.StopMusic();
            if (string.IsNullOrEmpty(Engine.Instance.DataManager.m_pvpLoseSound1) == false)
            {
                AudioController.Play(Engine.Instance.DataManager.m_pvpLoseSound1, Options.SfxVolume, 0f, 0f);
            }
            if (string.IsNullOrEmpty(Engine.Instance.DataManager.m_pvpLoseSound2) == false)
            {
                Engine.Instance.PlayFinishMusic(Engine.Instance.DataManager.m_pvpLoseSound2);
            }
        }

        IEnumerator WaitAndShowResultUI(float delay, BattleResultType brt, int oldRank, int newRank, long rankScoreOffset, int successiveWin, string time, int honorPoint, int currentLeagueClass)
        {
            yield return new WaitForSeconds(delay);
            ShowResultUI(brt, oldRank, newRank, rankScoreOffset, successiveWin, time, honorPoint, currentLeagueClass);
        }

        /// <summary>
        /// Freezes the field by locking control, character marks, damage and battle, and moves both
        /// fighters to their result targets before the result camera plays. It then switches to the
        /// PvP result scene, whose exit is wired to OnExit. League class falls back to 0 when no
        /// league info is loaded.
        /// </summary>
        void ShowResultUI(BattleResultType brt, int oldRank, int newRank, long rankScoreOffset, int successiveWin, string time, int honorPoint, int currentLeagueClass)
        {
            Engine.Instance.HideInteractiveUI = true;

            Engine.Instance.UserControlHalt.LockHalt();
            Engine.Instance.HideCharacterMark.LockHalt();
            Engine.Instance.NoDamage.LockHalt();
            Engine.Instance.BattleHalt.LockHalt();

            Engine.Instance.HideWeatherEffect = this.m_hideWeatherWhenResult;
            Engine.Instance.GotoResultTarget(this.m_stageClearTarget, this.m_disableNavMeshWhenClear, Engine.Instance.Player);
            Engine.Instance.GotoResultTarget(this.m_enemyPlayerStageClearTarget, this.m_disableNavMeshWhenClear, m_enemyPlayer);

            Engine.Instance.PlayResultCameraAnimation(brt, CameraAnimationCasting.All, m_enableResultCameraLight, m_resultCameraLightIntensity, m_applyCameraLightToBg);

            UIContainer container = Engine.Instance.UIContainer;
            container.SceneChange(UIContainer.SceneType.ScenePVPResult);


            PVPResultScene resultScene = container.GetComponentInChildren<PVPResultScene>();
            int myLeagueClass = (Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo != null) ? Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.LeagueClass : 0;
            resultScene.OnExit += OnExit;
            resultScene.SetData(brt == BattleResultType.Win, brt == BattleResultType.Win ? UIStringDatas.GetString(UIStringDatas.StringData.ResultWin) : UIStringDatas.GetString(UIStringDatas.StringData.ResultLose), myLeagueClass, oldRank, newRank, rankScoreOffset, successiveWin, time, honorPoint, currentLeagueClass, m_enemyInfo);

            // A winner gets a second victory call with different arguments after the scene is up.
            if (brt == BattleResultType.Win)
            {
                Engine.Instance.Player.Victory(true, 2);
            }
        }

        /// <summary>
        /// The server sends the side, both players' info and the AI flag. Ticket count and gem
        /// total are stored before preparation begins.
        /// </summary>
        void OnPvpMemberInfo(MultiBattlePvpLeagueMemberInfoPacket packet)
        {
            TicketInfo ticketInfo = new TicketInfo();
            ticketInfo.TicketType = TicketType.PVP;
            ticketInfo.TicketCount = packet.TicketCount;
            ticketInfo.RemainSec = packet.RemainSec;

            Engine.Instance.TicketManager.Set(ticketInfo.TicketType, ticketInfo);
            Engine.Instance.InventoryManager.CurrentGem = packet.Gem;

            StartCoroutine(PrepareToStartGame(packet.PvpSide, packet.MyInfo, packet.EnemyInfo, packet.AIPlay));
        }

        /// <summary>
        /// Start signal for a synced match, expected after the ready request sent at the end of
        /// PrepareToStartGame.
        /// </summary>
        void OnPvpStart(MultiBattlePvpLeagueStartPacket packet)
        {
            StartGame();
        }

        /// <summary>
        /// An async battle always places the local player on SideA and plays the opponent with
        /// local AI.
        /// </summary>
        void StartAsyncPvp()
        {
            StartCoroutine(PrepareToStartGame(PvpSide.SideA, Engine.Instance.PlayerInfo, Engine.Instance.AsyncBattleOpponentCreatureInfo, true));
        }

        /// <summary>
        /// Waits a fixed five seconds while the waiting UI is visible, then builds the match. Only
        /// the two used classes keep their assets; the HashSet holds one entry when both share a
        /// class. Creating both fighters must come before EqualizeHp, which needs both. Control
        /// stays locked until StartGame.
        /// </summary>
        IEnumerator PrepareToStartGame(PvpSide pvpSide, CreatureInfo myInfo, CreatureInfo enemyInfo, bool aiPlay)
        {
            float waitSeconds = 5.0f;
            yield return new WaitForSeconds(waitSeconds);
            m_pvpSide = pvpSide;
            HashSet<int> usedClassIDs = new HashSet<int> { myInfo.ClassID, enemyInfo.ClassID };
            m_allPlayerAssetHolder.UnHoldUnUsed(usedClassIDs);

            // The waiting UI is disposed and cleared so OnMemberJoin and OnMemberLeave stop using
            // it.
            if (this.m_waitingUI != null)
            {
                this.m_waitingUI.Dispose();
            }
            this.m_waitingUI = null;

            m_aiPlay = aiPlay;

            // Dynamic creature NetIDs are seeded with 0 on SideA and 1 on SideB.
            Engine.Instance.InitDynamicCreatureNetID(m_pvpSide == PvpSide.SideA ? 0 : 1);
            if (aiPlay)
            {
                Engine.Instance.HasToSync = SyncTo.None;

                // In AI play the enemy gets a locally generated NetID, which must be drawn after
                // the seeding above.
                enemyInfo.NetID = new NetID(Engine.Instance.GetDynamicCreatureNetID());
            }

            m_enemyInfo = enemyInfo;

            InitBaseUI();

            SetAutoPlayButton();

            CreateMyPlayer(myInfo);
            CreateEnemyPlayer(enemyInfo, aiPlay);

            CreatureScript[] creatures = new CreatureScript[] 
            { 
                Engine.Instance.Player, 
                m_enemyPlayer
            };

            // HP is equalized across both fighters first, then each fighter's offence and defence
            // are scaled by the PvP factors from DataManager.
            EqualizeHp(creatures, Engine.Instance.DataManager.m_pvpHpOffenceFactor);

            foreach (CreatureScript creature in creatures)
            {
                ReviseOffence(creature, Engine.Instance.DataManager.m_pvpOffenceFactor);
                ReviseDefence(creature, Engine.Instance.DataManager.m_pvpDefenceFactor);
            }

            if (m_combatUI != null)
            {
                CombatHUDScene.SetAllieInfo(myInfo, myInfo.ClassID);
                CombatHUDScene.SetAllieInfo(myInfo, myInfo.ClassID);
                CombatHUDScene.SetEnemyInfo(enemyInfo, enemyInfo.ClassID);
                CombatHUDScene.PVPVSGaugeVisibleStatus(true);
                CombatHUDScene.SetLeagueRankIcon(m_allieLeagueIconSpriteURL, m_enemyLeagueIconSpriteURL);
            }

            // A waiting notice closed by a 20-second timer; StartGame kills it earlier if the
            // match starts first.
            Engine.Instance.UIContainer.CreateNotice(false, UIStringDatas.GetString(UIStringDatas.StringData.WaitingForOtherPlayer), null, string.Empty, NoticeWindow.CloseType.Timer, 20.0f);

            m_userControlLockHandle = Engine.Instance.UserControlHalt.LockHalt();

            // An AI-played match starts at once; a synced match sends the ready request and waits
            // for the server's start packet.
            if (aiPlay)
            {
                StartGame();
            }
            else
            {
                SendReadyToStartRequestPacket();
            }
        }

        /// <summary>
        /// Fires the start events and records the start time later used for elapsed time. It
        /// releases the control lock once, removes the waiting notice, starts the combat timer with
        /// OnTimeOver as its timeout handler, and only then enters Started.
        /// </summary>
        void StartGame()
        {
            CallMultiBattleStartEvents();

            SetLevelStartTime();

            if (m_userControlLockHandle != null)
            {
                Engine.Instance.UserControlHalt.UnlockHalt(m_userControlLockHandle);
                m_userControlLockHandle = null;
            }

            Engine.Instance.UIContainer.KillNotice();
            if (m_combatTimer != null)
            {
                m_combatTimer.Begin();
                m_combatTimer.OnTimeOver += OnTimeOver;
            }

            m_combatUI.CombatHUDScene.setNoticeLabel(UIStringDatas.GetString(UIStringDatas.StringData.LeagueStartNotice), string.Empty, 0.5f);

            StartedState();
        }

        /// <summary>
        /// The local player spawns at its side's tagged spawn point, which also becomes the base
        /// camp position.
        /// </summary>
        void CreateMyPlayer(CreatureInfo myInfo)
        {
            GameObject spawnObject = GetMyPlayerSpawnObject();

            Engine.Instance.BaseCampPosition = spawnObject.transform.position;
            float rotationY = spawnObject.transform.rotation.eulerAngles.y;

            InitPlayer(spawnObject.transform.position, rotationY, myInfo.NetID);
            Engine.Instance.Player.Spawn(spawnObject.transform.position, rotationY, null, null);
        }

        /// <summary>
        /// The enemy spawns at the opposite side's point. Its HP bar is hidden because the HUD
        /// gauge shows its HP, but its name mark is shown.
        /// </summary>
        void CreateEnemyPlayer(CreatureInfo enemyInfo, bool aiPlay)
        {
            GameObject spawnObject = GetEnemySpawnObject();

            Vector3 position = spawnObject.transform.position;
            float rotationY = spawnObject.transform.rotation.eulerAngles.y;

            m_enemyPlayer = Engine.Instance.InstantiateCreature(enemyInfo.ClassID, position, rotationY);

            m_enemyPlayer.HasHpBar = false;
            m_enemyPlayer.HasNameMark = true;

            m_enemyPlayer.InitCreature(enemyInfo, aiPlay, false, false, true, CreatureShaderUtil.LightQuality.OnePixelLight);

            if (aiPlay)
            {
                int pvpAISetID = 0;
                // In a league match the AI set depends on the local player's win streak: 0 picks
                // set 1, 1 to 9 picks set 0, 10 or more picks set 2. A streak of 4 gives set 0,
                // and an async battle always uses set 0.
                if (Engine.Instance.CombatType == CombatType.PvPLeague)
                {
                    int successiveWin = Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.SuccessiveWin;
                    if (successiveWin == 0)
                    {
                        pvpAISetID = 1;
                    }
                    else if (successiveWin < 10)
                    {
                        pvpAISetID = 0;
                    }
                    else
                    {
                        pvpAISetID = 2;
                    }
                }
                m_enemyPlayer.InitAI(SystemAIType.PvpPlayer, Vector3.zero, pvpAISetID);
            }

            // Spawns at the position and rotation the creature was instantiated with.
            m_enemyPlayer.Spawn(m_enemyPlayer.Position, m_enemyPlayer.RotationY, null, null, false);
        }

        bool IsEnemyDead
        {
            get
            {
                // Reads as not dead before the enemy exists, so ProcessFinishLevel cannot end a
                // match early.
                if (m_enemyPlayer == null) return false;
                return m_enemyPlayer.IsDead;
            }
        }

        /// <summary>
        /// In an AI-played match giving up is reported as an end request, with false meaning not
        /// won for the league. A synced match sends a give-up packet and the server answers with
        /// the end packet.
        /// </summary>
        protected override void OnSendGiveUpPacket()
        {
            if (m_aiPlay)
            {
                // AI끼리의 싸움은 끝났다고 서버로 보낸다
                CombatType combatType = Engine.Instance.CombatType;
                if (combatType == CombatType.AsyncBattle)
                {
                    AsyncBattleEndRequestPacket packet = new AsyncBattleEndRequestPacket();
                    PacketBoomerangForGameServer<AsyncBattleEndRequestPacket, AsyncBattleEndConfirmPacket> boomerang = new PacketBoomerangForGameServer<AsyncBattleEndRequestPacket, AsyncBattleEndConfirmPacket>(packet);
                    StartCoroutine(boomerang.Go(this, OnAsyncBattleEnd, true, OnBattleEndFail));
                }
                else
                {
                    RankingLeagueEndRequestPacket packet = new RankingLeagueEndRequestPacket(false);
                    PacketBoomerangForGameServer<RankingLeagueEndRequestPacket, RankingLeagueEndConfirmPacket> boomerang = new PacketBoomerangForGameServer<RankingLeagueEndRequestPacket, RankingLeagueEndConfirmPacket>(packet);
                    StartCoroutine(boomerang.Go(this, OnRankingLeagueEnd, true, OnBattleEndFail));
                }
            }
            else
            {
                Engine.Instance.Network.Send(new MultiBattleGiveUpPacket());        // 패킷을 보내자
            }
        }

        /// <summary>
        /// Runs once at timeout unless the match already finished. HP rates are cut to whole
        /// percents, so 0.456 against 0.459 is 45 against 45. The AI result needs a strictly higher
        /// value to win, so a tie is a loss; a synced match sends both numbers for the server to
        /// judge.
        /// </summary>
        void OnTimeOver()
        {
            if (IsFinishedOrCompletedState())
            {
                return;
            }

            FinishState(true);

            int myHpRate = (int)(Engine.Instance.Player.HpRate * 100.0f);
            int rivalHpRate = (int)(m_enemyPlayer.HpRate * 100.0f);

            if (m_aiPlay)
            {
                m_aiBattleResult = (myHpRate > rivalHpRate) ? MultiBattleResult.Win : MultiBattleResult.Lose;
            }
            else
            {
                Engine.Instance.Network.Send(new PvpLeagueBattleTimeoutPacket(myHpRate, rivalHpRate), true);
            }
        }

        /// <summary>
        /// Only AI-played matches are ended here. Started moves to Finished when either fighter
        /// dies. Finished settles the result unless a timeout already set it, sends the matching
        /// end request, and moves to Completed so the request goes out once.
        /// </summary>
        protected override void ProcessFinishLevel()
        {
            if (m_aiPlay)
            {
                switch (State)
                {
                    case ProgressState.Waiting:
                        break;
                    case ProgressState.Started:
                        if (GameOverCauseDeath || IsEnemyDead)
                        {
                            FinishState(true);
                        }
                        break;
                    case ProgressState.Finished:
                        if (!this.m_combatTimer.IsTimeOver)
                        {
                            // A living local player means the enemy died, so it is a win; if both
                            // are dead it counts as a loss.
                            m_aiBattleResult = Engine.Instance.Player.IsDead ? MultiBattleResult.Lose : MultiBattleResult.Win;
                        }
                        CombatType combatType = Engine.Instance.CombatType;
                        if (combatType == CombatType.AsyncBattle)
                        {
                            AsyncBattleEndRequestPacket packet = new AsyncBattleEndRequestPacket();
                            PacketBoomerangForGameServer<AsyncBattleEndRequestPacket, AsyncBattleEndConfirmPacket> boomerang = new PacketBoomerangForGameServer<AsyncBattleEndRequestPacket, AsyncBattleEndConfirmPacket>(packet);
                            StartCoroutine(boomerang.Go(this, OnAsyncBattleEnd, true, OnBattleEndFail));
                        }
                        else
                        {
                            RankingLeagueEndRequestPacket packet = new RankingLeagueEndRequestPacket(m_aiBattleResult == MultiBattleResult.Win);
                            PacketBoomerangForGameServer<RankingLeagueEndRequestPacket, RankingLeagueEndConfirmPacket> boomerang = new PacketBoomerangForGameServer<RankingLeagueEndRequestPacket, RankingLeagueEndConfirmPacket>(packet);
                            StartCoroutine(boomerang.Go(this, OnRankingLeagueEnd, true, OnBattleEndFail));
                        }
                        CompletedState();
                        break;
                }
            }
        }

        /// <summary>
        /// Releases the asset holds left by PrepareToStartGame and clears light objects.
        /// </summary>
        protected override void OnDestoryInherit()
        {
            m_allPlayerAssetHolder.UnHold();
            Util.NullifyLightObjects();
        }

        GameObject GetMyPlayerSpawnObject()
        {
            return GetSpawnGameObject(m_pvpSide);
        }

        GameObject GetEnemySpawnObject()
        {
            return GetSpawnGameObject(DefineHelper.OppositeSide(m_pvpSide));
        }

        /// <summary>
        /// The local player gets its side's spawn point. Any other creature is placed at a warp
        /// position sampled from the player toward Vector3.left, facing the player's rotation.
        /// </summary>
        public void GetMySpawnInfo(CreatureScript target, out Vector3 position, out float rotationY)
        {
            if (target.IsMySelf)
            {
                GameObject spawnObject = GetSpawnGameObject(m_pvpSide);

                position = spawnObject.transform.position;
                rotationY = spawnObject.transform.rotation.eulerAngles.y;
            }
            else
            {
                position = Engine.Instance.Player.SampleWarpPosition(Vector3.left);
                rotationY = Engine.Instance.Player.RotationY;
            }
        }

        /// <summary>
        /// Spawn points are found by the scene tags RespawnA and RespawnB; callers read the
        /// transform of the result directly, so the scene must carry both tags.
        /// </summary>
        GameObject GetSpawnGameObject(PvpSide pvpSide)
        {
            if (pvpSide == PvpSide.SideA)
            {
                return GameObject.FindGameObjectWithTag("RespawnA");
            }
            else
            {
                return GameObject.FindGameObjectWithTag("RespawnB");
            }
        }
    }
}
