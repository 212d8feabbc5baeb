/*
 * Runs an infinity-tower battle in which the player fights numbered monster groups one after
 * another, ending with a request to the game server and a result screen. InitInherit places and
 * hides the player and reports loading, and OnLoadingCompletSuccess then starts the first wave.
 * Each frame UpdateInherit watches the current group, counts it as cleared, adds honor points and
 * queues the next wave through coroutines. ProcessFinishLevel or a give-up sends
 * InfinityTowerEnd_2_RequestPacket, OnBattleEnd stores the reply, and GachaComplete later reads it
 * to fill the result UI and inventory.
 */
using System;
using System.Collections;
using Assets.Script.Common;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;
using UnityEngine;

namespace Assets.Script
{
    public class InfinityTowerLogicScript : BattleLogicScript
    {
        /// <summary>
        /// A nested class named Engine makes Engine.Instance in this class resolve to
        /// Assets.Script.Engine.Engine.Instance instead of the Assets.Script.Engine namespace.
        /// </summary>
        private static class Engine { public static Assets.Script.Engine.Engine Instance { get { return Assets.Script.Engine.Engine.Instance; } } }
        /// <summary>
        /// Index of the first group to fight; StartWave begins this one at once and plays the
        /// jump-and-warp transition for any other index.
        /// </summary>
        public int m_startGroupIndex;
        /// <summary>
        /// Seconds from a wave start request to the jump action.
        /// </summary>
        public float m_jumpDelay;
        /// <summary>
        /// Seconds used twice: as the delay before a cleared group is deactivated and as the wait
        /// before the next group begins.
        /// </summary>
        public float m_nextStageDelay;

        /// <summary>
        /// Reply to the end request, stored by OnBattleEnd; ShowGachaAfter and GachaComplete read
        /// it, so they must run after that reply has arrived.
        /// </summary>
        InfinityTowerEnd_2_ConfirmPacket m_gachaPacketSave;

        private GameObject m_respawnGameObject;

        protected MonsterSpawnManagerScript m_monsterSpawnManagerScript;
        protected MonsterSpawnManagers m_monsterSpawnManagers;

        /// <summary>
        /// Set once a group is counted as cleared and reset when the next group begins, so the same
        /// dead group is not counted again on later frames.
        /// </summary>
        private bool m_lockMonsterSpawnManager;
        /// <summary>
        /// Number of floors cleared, one more than the zero-based index of the last cleared group;
        /// it is sent to the server and shown on the result screen.
        /// </summary>
        private int m_latestClearedGroupIndex;

        /// <summary>
        /// Honor gained, taken as the server's honor total minus the client's total before the
        /// reply is applied.
        /// </summary>
        private int m_rewardHonorPoint;

        /// <summary>
        /// Set on giving up; the jump and next-wave coroutines check it after their wait and stop.
        /// </summary>
        private bool m_giveUp;

        /// <summary>
        /// Handle of the input lock taken in InitInherit and released in StartGame.
        /// </summary>
        private Handle m_userControlHaltHandle;

        protected override CombatType GetCombatType()
        {
            return CombatType.InfinityTower;
        }

        protected override void InitInherit()
        {
            base.InitInherit();

            // The spawn manager is looked up and the state set to Waiting first, so UpdateInherit
            // skips its work until the server confirms loading.
            InitSpawnManager();

            WaitingState();

            m_respawnGameObject = GetRespawnGameObject();
            Engine.Instance.BaseCampPosition = m_respawnGameObject.transform.position;
            InitPlayer(m_respawnGameObject.transform.position, m_respawnGameObject.transform.rotation.eulerAngles.y, new NetID(0));

            // A positive IsInfinityJump starts the run at that group index and counts that many
            // floors as cleared; for 5 the first floor shown is 6 and the cleared count starts at
            // 5.
            if (Engine.Instance.IsInfinityJump > 0)
            {
                m_startGroupIndex = Engine.Instance.IsInfinityJump;
                m_latestClearedGroupIndex = m_startGroupIndex;
            }

            // The player stays hidden and input stays locked until StartGame runs.
            Engine.Instance.Player.Hide(CreatureHide.All, CreatureHidePriority.Neutral);
            m_userControlHaltHandle = Engine.Instance.UserControlHalt.LockHalt();

            StartCoroutine(NotifyLoadingCompleteWithDealy(m_spawnDelay));
        }

        /// <summary>
        /// Waits the given delay only when it is positive, then reports loading; the server's
        /// answer arrives in OnLoadingCompletSuccess.
        /// </summary>
        private IEnumerator NotifyLoadingCompleteWithDealy(float delay)
        {
            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }

            NotifyLoadingComplete();
        }

        private void InitSpawnManager()
        {
            m_monsterSpawnManagers = new MonsterSpawnManagers();
            // When no object carries the SpawnManager tag, m_monsterSpawnManagerScript stays
            // unset.
            var found = GameObject.FindGameObjectWithTag("SpawnManager");
            if (found != null)
            {
                m_monsterSpawnManagerScript = found.GetComponent<MonsterSpawnManagerScript>();
            }
        }

        /// <summary>
        /// Starts the battle only when the server accepts the loading report; otherwise leaves the
        /// stage.
        /// </summary>
        protected override void OnLoadingCompletSuccess(LoadingCompleteConfirmPacket packet)
        {
            if (packet.IsSuccess)
            {
                StartGame();
            }
            else
            {
                OnExit();
            }
        }

        private void StartGame()
        {
            // Switching to Started first lets UpdateInherit and ProcessFinishLevel act from now
            // on.
            StartedState();

            Engine.Instance.UserControlHalt.UnlockHalt(m_userControlHaltHandle);
            Engine.Instance.Player.Hide(CreatureHide.None, CreatureHidePriority.Neutral);

            var player = Engine.Instance.Player;
            player.Spawn(player.Position, player.RotationY, player.DealsWhenSpawn, OnSpawnEnd, false,false);

            m_combatUI.CombatHUDScene.InitializeMapmissions(m_killInfoDisplay, m_combatTimer, null, null);
            m_combatUI.CombatHUDScene.InitializeCombatChat();

            // The first wave gets no jump transition because its index equals m_startGroupIndex.
            StartWave(m_startGroupIndex);

            string stageName = MapTable.Get(Engine.Instance.MapID).DisplayName;
            m_combatUI.CombatHUDScene.SetStageInfoLabel(stageName);

            SetAutoPlayButton();
        }

        protected override void OnDestoryInherit()
        {
        }

        protected override void UpdateInherit()
        {
            // Nothing runs while waiting for the loading confirmation.
            if (State == ProgressState.Waiting)
            {
                return;
            }

            if (m_lockMonsterSpawnManager == false)
            {
                // Checked only while unlocked, so a group that stays dead is counted once.
                if (m_monsterSpawnManagerScript.IsCurrentMonsterGroupAllDead())
                {
                    StartCoroutine(m_monsterSpawnManagerScript.CurrentMonsterGroup.DeactivateWithDelay(m_nextStageDelay));

                    // Caps the index at the last group; clearing group index 3 gives a cleared
                    // count of 4, the number shown in the floor notice.
                    var clearStage = Math.Min(m_monsterSpawnManagerScript.CurrentGroupIndex, m_monsterSpawnManagerScript.LastGroupIndex);
                    m_latestClearedGroupIndex = clearStage + 1;

                    UpdateHonorPoint();

                    // Locked before the next wave is queued; the lock is lifted only when the next
                    // group begins, after the delay.
                    m_lockMonsterSpawnManager = true;

                    // After the last group no further wave starts; the notice shows the stage name
                    // with the success text instead.
                    if (m_monsterSpawnManagerScript.IsLastGroup)
                    {
                        var stageName = string.Empty;
                        var mapInfo = MapTable.Get(Engine.Instance.MapID);
                        if (mapInfo != null)
                            stageName = mapInfo.DisplayName;

                        var message = stageName + UIStringDatas.GetStringData(UIStringDatas.StringData.SuccessfulAttack);

                        m_combatUI.CombatHUDScene.setNoticeLabel(message, string.Empty, 0.5f);
                    }
                    else
                    {
                        var message = m_latestClearedGroupIndex + UIStringDatas.GetStringData(UIStringDatas.StringData.FloorSuccessfulAttack);

                        m_combatUI.CombatHUDScene.setNoticeLabel(message, string.Empty, 0.5f);

                        StartWave(m_monsterSpawnManagerScript.CurrentGroupIndex + 1);
                    }
                }
            }

            base.UpdateInherit();
        }

        private void UpdateHonorPoint()
        {
            // Adds the formula value for tower levels 1 to 4 to the recorded honor points, once
            // per cleared group; other levels add nothing.
            int towerLevel = MapTable.GetInfinityTowerLevelByMapID(Engine.Instance.MapID);
            switch (towerLevel)
            {
                case 1:
                    Engine.Instance.CombatRecorder.HonorPoint += LocalFormulaTable.Get(LocalFormulaDataTitle.InfinityTowerRewardHonorPoint0).Value;
                    break;
                case 2:
                    Engine.Instance.CombatRecorder.HonorPoint += LocalFormulaTable.Get(LocalFormulaDataTitle.InfinityTowerRewardHonorPoint1).Value;
                    break;
                case 3:
                    Engine.Instance.CombatRecorder.HonorPoint += LocalFormulaTable.Get(LocalFormulaDataTitle.InfinityTowerRewardHonorPoint2).Value;
                    break;
                case 4:
                    Engine.Instance.CombatRecorder.HonorPoint += LocalFormulaTable.Get(LocalFormulaDataTitle.InfinityTowerRewardHonorPoint3).Value;
                    break;
            }
        }

        /// <summary>
        /// Does nothing after a give-up. The starting index begins its group at once; any other
        /// index runs Jump and MoveToCenterPosition side by side, so the jump plays after
        /// m_jumpDelay and the group begins after m_nextStageDelay.
        /// </summary>
        private void StartWave(int waveIndex)
        {
            if (m_giveUp)
            {
                return;
            }

            if (waveIndex == m_startGroupIndex)
            {
                DisplayWave(waveIndex);
                m_monsterSpawnManagerScript.Begin(waveIndex);
                m_lockMonsterSpawnManager = false;
            }
            else
            {
                StartCoroutine(Jump());
                StartCoroutine(MoveToCenterPosition(waveIndex));
            }
        }

        /// <summary>
        /// Destroys every DecalMeshScript object except those that also carry CreatureDecalScript,
        /// so decals from the last floor are gone when a new floor is announced.
        /// </summary>
        private void ClearAllBloodDecal()
        {
            var decalMeshScripts = FindObjectsOfType<DecalMeshScript>();
            for (int i = 0; i < decalMeshScripts.Length; ++i)
            {
                if (decalMeshScripts[i].gameObject.GetComponent<CreatureDecalScript>() != null)
                {
                    continue;
                }

                Destroy(decalMeshScripts[i].gameObject);
            }
        }

        private IEnumerator Jump()
        {
            yield return new WaitForSeconds(m_jumpDelay);

            if (m_giveUp)
            {
                yield break;
            }

            Engine.Instance.Player.Acting("jump", true, 10f);
        }

        private void DisplayWave(int waveIndex)
        {
            ClearAllBloodDecal();

            // Turns the zero-based index into a floor number: index 0 shows floor 1.
            var count = waveIndex + 1;
            var message = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.InfinityTowerFloorFormat), count);

            m_combatUI.CombatHUDScene.setNoticeLabel(message, string.Empty, 0.5f);
        }

        /// <summary>
        /// After m_nextStageDelay, begins the group, then puts the player back at the respawn point
        /// with its facing and plays the spawn action; a give-up during the wait cancels all of it.
        /// </summary>
        private IEnumerator MoveToCenterPosition(int waveIndex)
        {
            yield return new WaitForSeconds(m_nextStageDelay);

            if (m_giveUp)
            {
                yield break;
            }

            DisplayWave(waveIndex);

            m_monsterSpawnManagerScript.Begin(waveIndex);
            m_lockMonsterSpawnManager = false;

            Engine.Instance.Player.RotationY = m_respawnGameObject.transform.rotation.eulerAngles.y;
            Engine.Instance.Player.Warp(m_respawnGameObject.transform.position);
            Engine.Instance.Player.Acting("spawn", false, 0.0f, null, 0, false, 0, false, Turn.NotChange, Turn.NotChange,
                true, false, false, false, false, true, true, true, true, false, OnSpawnEnd);
        }

        private void OnSpawnEnd()
        {
        }

        protected override void OnSendGiveUpPacket()
        {
            // Stops spawning and sets m_giveUp first so pending wave coroutines exit, then reports
            // zero floors and zero time with the give-up flag; the reply goes to OnBattleEnd or
            // OnBattleEndFail.
            m_monsterSpawnManagerScript.Stop();
            m_giveUp = true;

            var request = new InfinityTowerEnd_2_RequestPacket(0,
                                                             0,
                                                             true,
                                                             Engine.Instance.CombatRecorder.BattleResult);
            var packetBoomerang = new PacketBoomerangForGameServer<InfinityTowerEnd_2_RequestPacket, InfinityTowerEnd_2_ConfirmPacket>(request);
            StartCoroutine(packetBoomerang.Go(this, OnBattleEnd, true, OnBattleEndFail));
        }

        protected override bool ProcessPacketInherit(IPacket packet)
        {
            // Handles no packets of its own; anything the base does not handle is reported as
            // unhandled.
            if (base.ProcessPacketInherit(packet))
            {
                return true;
            }

            return false;
        }

        protected override void ProcessFinishLevel()
        {
            // Only a started battle can finish, so once the state has moved on the end request is
            // not sent again.
            if (State != ProgressState.Started)
            {
                return;
            }

            if (GameOverCauseDeath)
            {
                FinishState();
            }
            else if (Engine.Instance.StageClearScript.IsCleared)
            {
                FinishState();
            }

            // Running out of groups forces a stage clear, so it counts as a win.
            if (m_monsterSpawnManagerScript.IsOver)
            {
                Engine.Instance.StageClearScript.ForceStageClear(true);
                FinishState();
            }

            // Stops the timer and spawning, then sends the cleared floor count and elapsed
            // milliseconds.
            if (State == ProgressState.Finished)
            {
                m_combatTimer.Stop();
                m_monsterSpawnManagerScript.Stop();

                var request = new InfinityTowerEnd_2_RequestPacket(m_latestClearedGroupIndex,
                                                                  m_combatTimer.GetTimeMilliSec(),
                                                                  false,
                                                                  Engine.Instance.CombatRecorder.BattleResult);
                var packetBoomerang = new PacketBoomerangForGameServer<InfinityTowerEnd_2_RequestPacket, InfinityTowerEnd_2_ConfirmPacket>(request);
                StartCoroutine(packetBoomerang.Go(this, OnBattleEnd, true, OnBattleEndFail));
            }
        }

        private void OnBattleEnd(InfinityTowerEnd_2_ConfirmPacket packet)
        {
            // Saved first because the delayed result coroutines read it.
            m_gachaPacketSave = packet;
            if (packet.IsSuccess)
            {
                Engine.Instance.RestManager.RestTime = packet.RestSeconds;
            }

            // An empty ranker list leaves the stored one unchanged.
            if (packet.RankerInfos.Length > 0)
            {
                Engine.Instance.ChallengeModeDataManager.InfinityTowerData.RankerInfos = packet.RankerInfos;
            }

            // Computed before CurrentHonor is overwritten: with 100 held and 130 in the reply, the
            // reward is 30.
            m_rewardHonorPoint = packet.HonorPoint - Engine.Instance.InventoryManager.CurrentHonor;
            Engine.Instance.InventoryManager.CurrentHonor = packet.HonorPoint;

            // On a clear the victory animation plays and the result appears after VictoryDelay;
            // otherwise the lose animation plays unless the player is already dead, packet popups
            // are locked, and the result appears after five seconds.
            if (Engine.Instance.StageClearScript.IsCleared)
            {
                Engine.Instance.InventoryManager.CurrentHonor = packet.HonorPoint;
                
                // 승리 애니메이션
                Engine.Instance.Player.Victory(false, 1);

                // 가챠 UI 빨리 뜨게 하기
                StartCoroutine(ShowGachaAfter(VictoryDelay));
            }
            else
            {
                if (!Engine.Instance.Player.IsDead)
                {
                    Engine.Instance.Player.Lose();
                }

                Engine.Instance.PacketPopLocker.Locked = true;

                StartCoroutine(ShowLoseGachaCompleteAfter(5.0f));
            }

            // Tower levels are one-based here: level 1 is stored at slot 0 of InfinityTowerInfos.
            var index = (sbyte)packet.InfinityTowerAdvancedStartAvailableInfo.InfinityTowerLevel;
            Engine.Instance.InfinityTowerInfos[index - 1] = packet.InfinityTowerAdvancedStartAvailableInfo;

            Engine.Instance.InventoryManager.RefreshStackItem(packet.PotionStackItem.StackItemTableID,
                                                              packet.PotionStackItem.Count);
        }

        private IEnumerator ShowGachaAfter(float delay)
        {
            yield return new WaitForSeconds(delay);

            // The server's gacha result is passed on only when it has a type and a value other
            // than -1; otherwise an empty result is used.
            if (m_gachaPacketSave.GachaResult.GachaType != GachaType.None &&
                m_gachaPacketSave.GachaResult.Value != -1)
            {
                GachaComplete(m_gachaPacketSave.GachaResult);
            }
            else
            {
                GachaComplete(new GachaResult());
            }
        }

        private IEnumerator ShowLoseGachaCompleteAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            // A loss always shows no gacha reward.
            var result = new GachaResult { GachaType = GachaType.None };
            GachaComplete(result);
        }

        private void GachaComplete(GachaResult gachaInfos)
        {
            // Win when the stage is cleared, otherwise Dead if the player died, otherwise Fail.
            var battleResult = BattleResultType.Fail;
            if (Engine.Instance.StageClearScript.IsCleared)
            {
                battleResult = BattleResultType.Win;
            }
            else if (Engine.Instance.Player.IsDead)
            {
                battleResult = BattleResultType.Dead;
            }

            FinishState();

            var playTime = UIUnitConverter.ConvertMilliseconds(m_gachaPacketSave.PlayMiliSecond);
            m_combatUI.Disable();

            Engine.Instance.HideInteractiveUI = true;
            // No handles are kept for these locks, so this class never releases them.
            Engine.Instance.UserControlHalt.LockHalt();
            Engine.Instance.HideCharacterMark.LockHalt();
            Engine.Instance.NoDamage.LockHalt();
            Engine.Instance.BattleHalt.LockHalt();

            Engine.Instance.HideWeatherEffect = m_hideWeatherWhenResult;
            Engine.Instance.GotoResultTarget(m_stageClearTarget, m_disableNavMeshWhenClear, Engine.Instance.Player);
            Engine.Instance.PlayResultCameraAnimation(battleResult, CameraAnimationCasting.All, m_enableResultCameraLight, m_resultCameraLightIntensity, m_applyCameraLightToBg);

            var uiContainer = Engine.Instance.UIContainer;
            uiContainer.SceneChange(UIContainer.SceneType.ScenePVPResult);
            var pvpResultUI = uiContainer.GetComponentInChildren<PVPResultScene>();

            // Leaving the result screen calls OnExit.
            pvpResultUI.OnExit = OnExit;
            var towerLevel = MapTable.GetInfinityTowerLevelByMapID(Engine.Instance.MapID);
            pvpResultUI.SetData(battleResult == BattleResultType.Win, towerLevel, m_latestClearedGroupIndex, m_rewardHonorPoint, gachaInfos, playTime);

            var inventoryManager = Engine.Instance.InventoryManager;
            // Gold, the new item when its ID is valid, and the stack item all come from the saved
            // reply.
            inventoryManager.CurrentGold = m_gachaPacketSave.Gold;
            if (m_gachaPacketSave.InventoryItem.ID != ItemID.Invalid)
            {
                inventoryManager.AddOrAppendItem(m_gachaPacketSave.InventoryItem);
            }
            inventoryManager.RefreshStackItem(m_gachaPacketSave.StackInventoryItem.StackItemTableID,
                                              m_gachaPacketSave.StackInventoryItem.Count);

            // On a win the victory animation plays again for the result screen.
            if (Engine.Instance.StageClearScript.IsCleared)
            {
                Engine.Instance.Player.Victory(true, 2);
            }
        }
    }
}
