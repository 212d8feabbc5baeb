/*
 * Runs a single-player battle on top of BattleLogicScript. InitInherit places the player at the
 * respawn point and looks up optional protect and rescue mode components. StartInherit starts
 * monster spawning and the HUD, and ProcessFinishLevel checks each end condition while the state
 * is Started. Once the battle is finished, SendBattleEnd reports exp, gold, caught monsters and
 * play time to the game server after a delay. OnBattleEnd then applies the confirm packet to
 * inventory, map clear records, tickets and level. The result UI opens either from OnBattleEnd or
 * when ResultUIEventReceiver raises OnShowResultUI, and OnBattleEnd must store
 * m_singleBattleResult before ShowVictoryResult or ShowResultUI read it.
 */
using System.Collections;

using ServerLibrary;
using ServerLibrary.Packets;

using Assets.Script.Engine;
using Assets.Script.Logic.EventReceiver;

using UnityEngine;

namespace Assets.Script
{
    public class SingleBattleLogicScript : BattleLogicScript
    {
        // packet
        protected ISingleBattleResult m_singleBattleResult = null;

        // etc
        private IGameMode m_protectMode = null;
        /// <summary>
        /// Stays null when no RescueModeScript is on this object, as m_protectMode does without a
        /// ProtectModeScript; the finish checks then never treat that mode as failed.
        /// </summary>
        private IGameMode m_rescueMode = null;

        // 보종
        protected MonsterSpawnManagers m_monsterSpawnManagers = null;
        /// <summary>
        /// Set by OnBattleEnd when a cleared map unlocks a map in a higher category and the map had
        /// no earlier clear record. It is passed to the result UI as showNewNoticePopup.
        /// </summary>
        private bool m_isShowNewStageNotice = false;

        // Events
        private ResultUIEventReceiver m_resultUIEventReciever = null;

        /// <summary>
        /// Subscribes to the result receiver before base initialization. It then places the player
        /// at the respawn object, using its Y rotation and network ID 0, and records that position
        /// as the base camp. The combat timer starts here, so the reported play time counts from
        /// this point.
        /// </summary>
        protected override void InitInherit()
        {
            m_resultUIEventReciever = gameObject.GetComponent<ResultUIEventReceiver>();
            if (m_resultUIEventReciever != null)
            {
                // With a receiver present, the cleared result waits for OnShowResultUI instead of
                // being shown at the end of OnBattleEnd.
                m_resultUIEventReciever.OnShowResultUI += ShowVictoryResult;
            }

            base.InitInherit();

            GameObject respawn = GetRespawnGameObject();
            Engine.Engine.Instance.BaseCampPosition = respawn.transform.position;
            InitPlayer(respawn.transform.position, respawn.transform.rotation.eulerAngles.y, new NetID(0));

            m_protectMode = gameObject.GetComponent<ProtectModeScript>();
            m_rescueMode = gameObject.GetComponent<RescueModeScript>();

            m_combatTimer.Begin();

            // Runs last because it overwrites the stats of the player that InitPlayer created
            // above.
            SetIdealRequirementMode();
        }

        /// <summary>
        /// Debug path that does nothing outside the editor. When IdealRequirementMode is on and
        /// MapTable knows the current map, it replaces the player's offence and defence with the
        /// map's recommended values and logs the resulting level, HP, offence and defence.
        /// </summary>
        private static void SetIdealRequirementMode()
        {
            if (Util.IsEditor == false)
                return;

            if (!Engine.Engine.Instance.IdealRequirementMode)
                return;

            MapTable.MapInfo mapInfo = MapTable.Get(status: Engine.Engine.Instance.MapID);

            if (mapInfo == null)
                return;

            CreatureScript player = Engine.Engine.Instance.Player;

            player.Stat.TotalOffence.Clear();
            player.Stat.m_offence = mapInfo.RecommendInfo.RecommendOffence;

            player.Stat.TotalDefence.Clear();
            player.Stat.m_defence = mapInfo.RecommendInfo.RecommendDeffence;

            Util.DevLog(string.Format("권장공방체 모드\n" +
                                      " Level:{0} Hp:{1} Offence:{2} Defence:{3}",
                                      player.Stat.Level,
                                      player.Stat.TotalMaxHp.Int,
                                      player.Stat.TotalOffence.Int,
                                      player.Stat.TotalDefence.Int)
            );
        }

        /// <summary>
        /// Creates and starts the spawn managers, adjusts the player to the map recommendation,
        /// marks the protect core, and enters the player. It then wires the map missions to the
        /// kill display, timer and mode components, and sets up chat and the auto-play button.
        /// ProcessFinishLevel reads m_monsterSpawnManagers without a null check, so this must run
        /// before the finish checks do.
        /// </summary>
        protected override void StartInherit()
        {
            m_monsterSpawnManagers = new MonsterSpawnManagers();
            m_monsterSpawnManagers.Begin();

            AdjustMapRecommandGap(player: Engine.Engine.Instance.Player);

            if (m_protectMode != null)
            {
                // Only runs when a ProtectModeScript was found in InitInherit.
                m_protectMode.SetCore(true);
            }

            PlayerEnter();

            // 출현미션 설정
            m_combatUI.CombatHUDScene.InitializeMapmissions(m_killInfoDisplay,
                                                                   m_combatTimer,
                                                                   m_protectMode as ProtectModeScript,
                                                                   m_rescueMode as RescueModeScript);
            // 인게임 채트 객체 초기화
            m_combatUI.CombatHUDScene.InitializeCombatChat();

            // Runs after the HUD and chat are initialized.
            SetAutoPlayButton();
        }

        /// <summary>
        /// Sends the same battle end report as SendBattleEnd, but with isStageCleared false and no
        /// delay. On confirm the player goes back to the village instead of seeing the result UI.
        /// </summary>
        protected override void OnSendGiveUpPacket()
        {
            BattleEndRequestPacket packet = new BattleEndRequestPacket(isStageCleared: false,
                                                                       acquiredExp: Engine.Engine.Instance.CombatRecorder.AccumulatedExp,
                                                                       acquiredGold: Engine.Engine.Instance.CombatRecorder.GetTotalWinGold(),
                                                                       catchMonsters: Engine.Engine.Instance.CombatRecorder.GetCatchMonsters(), // 몬스터 테이블 ID 배열과 수
                                                                       goldenToadCount: Engine.Engine.Instance.CombatRecorder.CatchGoldenToad,
                                                                       playSec: m_combatTimer.GetElapsedSec(),
                                                                       battleResult: Engine.Engine.Instance.CombatRecorder.BattleResult);

            var boun = new PacketBoomerangForGameServer<BattleEndRequestPacket,
                                                        BattleEndConfirmPacket>(sendPacket: packet,
                                                                                connectionFailMessage: "ConnectionFail",
                                                                                noReponseMessage: "NoResponse",
                                                                                failMessage: "Fail");

            // The request runs as a coroutine on this component and shows a modal. A failure goes
            // to OnBattleEndFail, and the boomerang shows no error dialog of its own.
            StartCoroutine(boun.Go(this,
                                   OnGiveUpConfirm,
                                   isDisplayModal: true,
                                   onFail: OnBattleEndFail,
                                   errorMessageShowDialog: false));
        }

        /// <summary>
        /// Clears the map handles for the player's net ID and applies the packet's level, ticket
        /// and potion data before leaving for the village.
        /// </summary>
        private void OnGiveUpConfirm(BattleEndConfirmPacket packet)
        {
            ClearMapHudleHandle(Engine.Engine.Instance.Player.NetID);
            RefreshSystemEnv(packet: packet);
            OnGotoVillage();
        }

        /// <summary>
        /// Adds no packet handling of its own and returns whatever the base handled.
        /// </summary>
        protected override bool ProcessPacketInherit(IPacket packet)
        {
            if (base.ProcessPacketInherit(packet))
                return true;

            return false;
        }

        /// <summary>
        /// Checks every end condition on each call while State is Started, and several checks may
        /// call FinishState in the same pass. A timeout finishes the level and forces a clear only
        /// when the timer's timeout result is Victory. Death, a stage clear, a failed protect or
        /// rescue mode, or exhausted spawn managers also finish it. The reporting block at the end
        /// runs only when State reads Finished after these checks.
        /// </summary>
        protected override void ProcessFinishLevel()
        {
            if (State != ProgressState.Started)
                return;

            if (m_combatTimer != null)
            {
                if (m_combatTimer.IsTimeOver)
                {
                    FinishState(true);

                    if (m_combatTimer.GameResultWhenTimeOver == CombatTimer.GameResult.Victory)
                        Engine.Engine.Instance.StageClearScript.ForceStageClear(true);
                }
            }

            // The stage clear flag is consulted here only when death did not end the game; both
            // branches finish the level.
            if (GameOverCauseDeath)
            {
                FinishState(true);
            }
            else
            {
                if (Engine.Engine.Instance.StageClearScript.IsCleared)
                    FinishState(true);
            }

            if (CheckProtectModeFinished())
                FinishState(true);

            if (CheckRescueModeFinished())
                FinishState(true);

            // Only maps that have spawn manager scripts use this path. An exhausted set of
            // spawners forces a clear with argument false, unlike the timer path, which passes
            // true.
            if (m_monsterSpawnManagers.HasSpawnManagerScript)
            {
                if (m_monsterSpawnManagers.IsOver)
                {
                    Engine.Engine.Instance.StageClearScript.ForceStageClear(false);
                    FinishState(true);
                }

                // Spawning stops once any of the checks above has finished the level.
                if (State == ProgressState.Finished)
                    m_monsterSpawnManagers.Stop();
            }

            if (State == ProgressState.Finished)
            {
                var playTime = string.Empty;
                if (m_combatTimer != null)
                {
                    m_combatTimer.Stop();
                    playTime = Util.GetTimeStringWithFormat(m_combatTimer.GetElapsedSec());
                }

                var log = string.Format("-------- Play Time : {0}\n" +
                                        "-------- Kill monsters : {1}",
                                        playTime,
                                        Engine.Engine.Instance.CombatRecorder.CatchMonsterCount);
                Util.DevLog(log);

                // The clear delay applies only when the stage was not cleared; a cleared stage
                // sends the report at once. For example, Delay 2 with IsCleared false waits 2
                // seconds, while IsCleared true waits 0.
                float delay = Engine.Engine.Instance.StageClearScript.Delay;
                if (Engine.Engine.Instance.StageClearScript.IsCleared)
                {
                    delay = 0;
                }
                SetLevelEndTime();

                // SetLevelEndTime runs first so the end time is recorded before the delayed
                // report.
                StartCoroutine(SendBattleEnd(delay));
            }
        }

        /// <summary>
        /// Waits delay seconds and then reports the battle to the server. IsCleared is read after
        /// the wait, so the report reflects the clear state at send time. A confirm runs
        /// OnBattleEnd, and a failure runs OnBattleEndFail.
        /// </summary>
        protected virtual IEnumerator SendBattleEnd(float delay)
        {
            yield return new WaitForSeconds(delay);

            if (Engine.Engine.Instance.StageClearScript.IsCleared)
            {
                // The tutorial guide is told of the clear before the request is built.
                Engine.Engine.Instance.TutorialGuideManager.StageClear();
            }

            var requestPacket = new BattleEndRequestPacket(isStageCleared: Engine.Engine.Instance.StageClearScript.IsCleared,
                                                           acquiredExp: Engine.Engine.Instance.CombatRecorder.AccumulatedExp,
                                                           acquiredGold: Engine.Engine.Instance.CombatRecorder.GetTotalWinGold(),
                                                           // 몬스터 테이블 ID 배열과 수
                                                           catchMonsters: Engine.Engine.Instance.CombatRecorder.GetCatchMonsters(),
                                                           goldenToadCount: Engine.Engine.Instance.CombatRecorder.CatchGoldenToad,
                                                           playSec: m_combatTimer.GetElapsedSec(),
                                                           battleResult: Engine.Engine.Instance.CombatRecorder.BattleResult);

            var boumBoomerang = new PacketBoomerangForGameServer<BattleEndRequestPacket,
                                                                 BattleEndConfirmPacket>(sendPacket: requestPacket,
                                                                                         connectionFailMessage: "ConnectionFail",
                                                                                         noReponseMessage: "NoResponse",
                                                                                         failMessage: "Fail");

            StartCoroutine(boumBoomerang.Go(this,
                                            OnBattleEnd,
                                            isDisplayModal: true,
                                            onFail: OnBattleEndFail,
                                            errorMessageShowDialog: false));
        }


        /// <summary>
        /// Only a failed rescue mode ends the level here; a missing mode never does.
        /// </summary>
        private bool CheckRescueModeFinished()
        {
            if (m_rescueMode == null)
            {
                return false;
            }
            return m_rescueMode.IsFailed();
        }

        /// <summary>
        /// Only a failed protect mode ends the level here; a missing mode never does.
        /// </summary>
        private bool CheckProtectModeFinished()
        {
            if (m_protectMode == null)
            {
                return false;
            }
            return m_protectMode.IsFailed();
        }

        /// <summary>
        /// Stores the confirm packet. On a cleared stage it updates gold, gems and items, records
        /// the map clear, updates the world map display for unlocked maps and refreshes stack
        /// items. On a failure it makes a living player lose and shows the result UI at once with
        /// no gacha. Both paths end by showing the victory result when there is no receiver,
        /// clearing handles, and refreshing level, tickets and potions.
        /// </summary>
        protected virtual void OnBattleEnd(BattleEndConfirmPacket packet)
        {
            // Map ID 1030 also sends the tutorial_complete analytics event.
            if (packet.MapID == new MapID(1030))
            {
                Util.DevLogFormat("OnBattleEnd : packet.MapID {0}", packet.MapID);
                AnalyticsSingleton.Instance.SendLogEventWithType(type: LogEventType.tutorial_complete);
            }

            m_singleBattleResult = packet;

            if (packet.IsStageCleared)
            {
                Engine.Engine.Instance.InventoryManager.CurrentGold = packet.Gold;
                Engine.Engine.Instance.InventoryManager.CurrentGem = packet.Gem;
                Engine.Engine.Instance.InventoryManager.AddOrAppendItem(src: packet.Items, isNewThenPopup: true, isCheckEvent: true, playSFX: false);

                // An invalid map ID skips all clear bookkeeping, and so also the new stage notice.
                if (packet.MapID != MapID.Invalid)
                {
                    var info = new MapClearInfo();
                    info.MapID = packet.MapID;
                    info.Level = packet.MapClearLevel;

                    // The clear check that follows compares packet.MapID against MapClearInfos
                    // before AppendMapClearInfo below adds this clear. So isFirstClear is true
                    // only when the map already had a record. The stage clear analytics and the
                    // new stage notice fire only when it is false, and analytics also needs
                    // CombatType Normal.
                    MapTable.MapInfo mapInfo = MapTable.Get(status: packet.MapID);

                    // 처음 클리어한경우 팝업을 보여주지 않는다.
                    var isFirstClear = CompareMapClearInfos(id: packet.MapID);

                    // 마지막 스테이지 
                    if (isFirstClear == false &&
                        mapInfo.CombatType == CombatType.Normal)
                    {
                        AnalyticsSingleton.Instance.SendLogEventStageClear(stageName: mapInfo.DisplayName);
                    }

                    // For each map this clear unlocks, only maps whose category is at least the
                    // one currently shown on the world map selector touch the display data and
                    // RegionID.
                    foreach (MapID nextID in mapInfo.NextUnLockMapIds)
                    {
                        var next = MapTable.Get(status: nextID);
                        if (next != null &&
                            next.Category >= WorldMapCategorySelector.NowShowType.MapInfoKey.Category)
                        {
                            // 새로운 스테이지가 열리면 팝업을 띄우기위한 조건
                            var worldMapData = WorldMapCategorySelector.GetMapDisplayData(nowIndex: next.Category);

                            // When the unlocked map's display type matches the one shown, its
                            // display data is set directly. Otherwise it is set only if its
                            // category is within EndIndex for its map level. For example,
                            // EndIndex[level] 5 with next.Category 6 skips the update, but
                            // RegionID is still set.
                            if (worldMapData.MapDisplayType == WorldMapCategorySelector.NowShowType.MapDisplayType)
                            {
                                // 첫 클리어때는 팝업을 안띄우기위해 아래 경우만 처리
                                if (isFirstClear == false &&
                                    next.Category > mapInfo.Category)
                                {
                                    // The unlocked map must be in a higher category than the
                                    // cleared one, so unlocks within the same category raise no
                                    // popup.
                                    m_isShowNewStageNotice = true;
                                }

                                WorldMapCategorySelector.SetMapDisplayData(type: next.GetMapDisplayType,
                                                                           currentMapCategory: next.Category,
                                                                           currentLevel: next.Key.MapLevel,
                                                                           isClearType: true);
                            }
                            else
                            {
                                if (next.Category <= worldMapData.EndIndex[next.Key.MapLevel])
                                {
                                    // 첫 클리어때는 팝업을 안띄우기위해 아래 경우만 처리
                                    if (isFirstClear == false &&
                                        next.Category > mapInfo.Category)
                                    {
                                        m_isShowNewStageNotice = true;
                                    }

                                    WorldMapCategorySelector.SetMapDisplayData(type: next.GetMapDisplayType,
                                                                               currentMapCategory: next.Category,
                                                                               currentLevel: next.Key.MapLevel,
                                                                               isClearType: true);
                                }
                            }
                            // With several unlocked maps, the last one that passes the category
                            // check decides RegionID.
                            Engine.Engine.Instance.RegionID = next.RegionID;
                        }
                    }
                    // Appended after the loop so the clear check above saw only earlier clears.
                    Engine.Engine.Instance.AppendMapClearInfo(info: info);
                }
                for (var i = 0; i < packet.StackItems.Length; i++)
                {
                    StackInventoryItem item = packet.StackItems[i];
                    // Each stack item in the packet is passed to RefreshStackItem with its table
                    // ID and count.
                    Engine.Engine.Instance.InventoryManager.RefreshStackItem(stackItemTableID: item.StackItemTableID, count: item.Count, ignoreDevLog: false);
                }
            }
            else
            {
                // A failed battle makes a still-living player lose; a dead player is left as is.
                if (Engine.Engine.Instance.Player.IsDead == false)
                {
                    Engine.Engine.Instance.Player.Lose();
                }

                var gachaResults = new GachaResult {GachaType = GachaType.None};
                // A failure shows the result UI immediately with an empty gacha result, whether or
                // not a receiver exists.
                StartCoroutine(ShowResultUICoroutine(gachaResults: gachaResults, delay: 0));
            }

            // Without a ResultUIEventReceiver nothing else would call ShowVictoryResult, so it
            // runs here. It does nothing unless the result is cleared.
            if (m_resultUIEventReciever == null)
            {
                ShowVictoryResult();
            }
            ClearMapHudleHandle(Engine.Engine.Instance.Player.NetID);
            RefreshSystemEnv(packet: packet);
        }

        /// <summary>
        /// Acts only on a cleared result: it plays victory silently at normal speed and schedules
        /// the result UI with the packet's gacha results after VictoryDelay. OnBattleEnd or the
        /// receiver event calls it, so m_singleBattleResult must already be set.
        /// </summary>
        private void ShowVictoryResult()
        {
            if (m_singleBattleResult.IsCleared)
            {
                Engine.Engine.Instance.Player.Victory(playSound: false, actionSpeedFactor: 1);
                StartCoroutine(ShowResultUICoroutine(m_singleBattleResult.IGachaResults, VictoryDelay));
            }
        }

        /// <summary>
        /// Scans the engine's map clear records in order and returns true at the first matching ID.
        /// An empty list returns false.
        /// </summary>
        private bool CompareMapClearInfos(MapID id)
        {
            foreach (MapClearInfo clearInfo in Engine.Engine.Instance.MapClearInfos)
            {
                if (clearInfo.MapID == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shared by the give-up and battle end paths. It disposes stage bless option handles,
        /// records the player's level and exp, then applies the packet's skill points, level and
        /// exp, and PVE ticket count and timer. It also sets rest time on success and refreshes
        /// both potion stacks.
        /// </summary>
        private static void RefreshSystemEnv(BattleEndConfirmPacket packet)
        {
            if (Engine.Engine.Instance.StageBlessOptionHandleArray != null)
            {
                for (var i = 0; i < Engine.Engine.Instance.StageBlessOptionHandleArray.Count; i++)
                {
                    Engine.Engine.Instance.StageBlessOptionHandleArray[i].Dispose();
                }
            }
            // Recorded before SetCreatureLevelExp below applies packet.Level and packet.Exp.
            Engine.Engine.Instance.PlayerOldLevel = Engine.Engine.Instance.PlayerInfo.Level;
            Engine.Engine.Instance.PlayerOldExp = Engine.Engine.Instance.PlayerInfo.Exp;

            Engine.Engine.Instance.InventoryManager.CurrentSP = packet.SkillPoint;

            var pveTicket = new UserTicketInfo();
            pveTicket.UserTicketType = UserTicketType.PVE;
            pveTicket.TicketCount = packet.NormalTicketCount;
            pveTicket.RemainSec = packet.NormalTicketRemainSec;

            Engine.Engine.Instance.SetCreatureLevelExp(level: packet.Level, experience: packet.Exp);
            Engine.Engine.Instance.TicketManager.Set(userTicketType: pveTicket.UserTicketType, userTicketInfo: pveTicket);

            // Rest time is only updated when the packet reports success.
            if (packet.IsSuccess == true)
            {
                Engine.Engine.Instance.RestManager.RestTime = packet.RestSeconds;
            }
            Engine.Engine.Instance.InventoryManager.RefreshStackItem(stackItemTableID: packet.PotionStackItem.StackItemTableID, count: packet.PotionStackItem.Count, ignoreDevLog: false);
            Engine.Engine.Instance.InventoryManager.RefreshStackItem(stackItemTableID: packet.PotionStackItem2.StackItemTableID, count: packet.PotionStackItem2.Count, ignoreDevLog: false);
        }

        /// <summary>
        /// Removes notices at once, then waits delay seconds before showing the result UI.
        /// </summary>
        protected IEnumerator ShowResultUICoroutine(GachaResult gachaResults, float delay)
        {
            Engine.Engine.Instance.UIContainer.KillNotice();

            yield return new WaitForSeconds(delay);

            ShowResultUI(gachaResults: gachaResults);
        }

        /// <summary>
        /// Applies the result's level and exp, then picks Win when the stage is cleared, otherwise
        /// Dead when the player is dead, otherwise Fail. It then opens the result screen with
        /// rewards, play time, clear level and the new stage notice flag.
        /// </summary>
        private void ShowResultUI(GachaResult gachaResults)
        {
            CreatureScript player = Engine.Engine.Instance.Player;

            // An invalid or zero exp leaves the player's level and exp untouched.
            if (m_singleBattleResult.IExp != Exp.Invalid &&
                m_singleBattleResult.IExp.IsZero == false)
            {
                player.Stat.DecideLevelAndExp(level: m_singleBattleResult.ILevel, experience: m_singleBattleResult.IExp);
                Engine.Engine.Instance.SetCreatureLevelExp(level: m_singleBattleResult.ILevel, experience: m_singleBattleResult.IExp);
            }

            var winType = BattleResultType.Fail;
            if (Engine.Engine.Instance.StageClearScript.IsCleared == true)
            {
                winType = BattleResultType.Win;
            }
            else if (Engine.Engine.Instance.Player.IsDead == true)
            {
                winType = BattleResultType.Dead;
            }

            Engine.Engine.Instance.HideWeatherEffect = m_hideWeatherWhenResult;
            FinishState(true);
            m_combatUI.ShowResult(rewardItems: m_singleBattleResult.IRewardItems,
                                  rewardStackItems: m_singleBattleResult.IRewardStackItems,
                                  battleResultType: winType,
                                  playTime: UIUnitConverter.SecondsToTime(sec: m_combatTimer.GetElapsedSec()),
                                  exp: m_singleBattleResult.IWinExp,
                                  gold: (int)m_singleBattleResult.IRewardGold.RawValue,
                                  showResetButton: true,
                                  stageClearTarget: m_stageClearTarget,
                                  disableNavMeshWhenClear: m_disableNavMeshWhenClear,
                                  resultStageNumber: m_singleBattleResult.IMapClearLevel.RawValue,
                                  onRevival: OnRevival,
                                  onExit: OnExit,
                                  onGiveUpTransactionUnLock: OnGiveUpTransactionUnLock,
                                  gachaResults: gachaResults,
                                  enableResultCameraLight: m_enableResultCameraLight,
                                  resultCameraLightIntensity: m_resultCameraLightIntensity,
                                  applyCameraLightToBg: m_applyCameraLightToBg,
                                  showNewNoticePopup: m_isShowNewStageNotice);

            // A clear plays victory a second time, now with sound and double action speed, after
            // the silent call in ShowVictoryResult.
            if (m_singleBattleResult.IsCleared)
            {
                Engine.Engine.Instance.Player.Victory(playSound: true, actionSpeedFactor: 2);
            }
        }
    }
}
