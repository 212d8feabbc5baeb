/*
 * Runs the client side of a cooperative multi-player battle: it waits in a lobby, builds the party
 * once the server sends the member list, and turns server packets into progress states.
 * ProcessPacketInherit routes packets. Member info starts the PrepareToStartGame coroutine, which
 * builds the players, locks user control and sends a ready request. The start packet calls
 * OnGameStart, which unlocks control and starts the combat timer. The battle ends through the
 * host's ProcessFinishLevel, the timer's OnTimeOver or the end packet. OnMultiBattleEnd stores
 * that packet and the reward items in fields that SetSceneData and SortDamageRank read later for
 * the result screen.
 */
namespace Assets.Script {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using UnityEngine;
    using Common;
    using Engine;

    public class CoopLogicScript : AbstractCoopLogicScript
    {
        /// <summary>
        /// Indexed directly by the server's spawn index in GetInitialSpawnInfo, so it needs an
        /// entry for every index the server can send.
        /// </summary>
        public Transform[] m_spawnPositions;
        /// <summary>
        /// Indexed in parallel with m_members by WarpPlayersToBossPosition, so it needs at least as
        /// many entries as m_members has slots.
        /// </summary>
        public Transform[] m_bossEncounterPositions;
        /// <summary>
        /// Stays null unless OnMultiBattleEnd receives reward items; SetSceneData then passes null
        /// to the result scene instead of an array.
        /// </summary>
        protected IList<ServerLibrary.Packets.InventoryItem> m_receivedRewardInventoryItems = null;
        /// <summary>
        /// Set only by OnMultiBattleEnd; SetSceneData and AIPlayerDataMaker read its fields, so
        /// they must run after the end packet has arrived.
        /// </summary>
        protected ServerLibrary.Packets.MultiBattleCoopEndPacket m_multibattleCoopEndPacket = null;

        /// <summary>
        /// Handle from LockHalt taken at the end of PrepareToStartGame; OnGameStart unlocks with it
        /// and nulls the field, so a second start packet does not unlock again.
        /// </summary>
        private Handle m_userControlLockHandle = null;

        protected override CombatType GetCombatType()
        {
            return CombatType.Coop;
        }

        #region Overrides

        /// <summary>
        /// Sets up spawning, enters the waiting state and sends sync to the game server, then
        /// builds the waiting UI with the background material.
        /// </summary>
        protected override void InitInherit()
        {
            base.InitInherit();
            InitSpawnManager();
            WaitingState();
                  Engine.Engine.Instance.HasToSync = SyncTo.GameServer;
            InitWaitingUI(m_watingBgMaterial);
        }

        protected override bool ProcessPacketInherit(ServerLibrary.IPacket packet)
        {
            // The base class gets the first try; only packets it leaves unhandled reach the
            // switch, and any ID not listed below returns false.
            if (base.ProcessPacketInherit(packet))
            {
                return true;
            }

            switch (packet.ID)
            {
                case ServerLibrary.PacketID.MultiBattleCoopMemberInfo:
                    // Runs as a coroutine because the start sequence pauses for the five-second
                    // lobby countdown before building the battle.
                    StartCoroutine(PrepareToStartGame((ServerLibrary.Packets.MultiBattleCoopMemberInfoPacket)packet));
                    return true;
                case ServerLibrary.PacketID.MultiBattleCoopStart:
                {
                    OnGameStart();
                    return true;
                }
                case ServerLibrary.PacketID.MultiBattleCoopEnd:
                {
                    OnMultiBattleEnd((ServerLibrary.Packets.MultiBattleCoopEndPacket)packet);
                    return true;
                }
                case ServerLibrary.PacketID.MatchMakePublicNotify:
                    Engine.Engine.Instance.UIContainer.MultiPlayDialogStateChage();
                    return true;
                case ServerLibrary.PacketID.CoopSyncPlayersPos:
                    // Moves every present member to its boss encounter position when the server
                    // asks for a position sync.
                    WarpPlayersToBossPosition();
                    return true;
                case ServerLibrary.PacketID.BattleFriendInviteCancel:
                {
                    var p = packet as ServerLibrary.Packets.BattleFriendInviteCancelPacket;

                    // Shows the join-fail text with the cancelling creature's name; the notice
                    // closes on a timer after 1.5 seconds.
                    Engine.Engine.Instance.UIContainer.CreateNotice(
                        true, string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleJoinFail),
                        p.CreatureName),
                        null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Member slot i goes to boss position i. Null slots are skipped but still use up their
        /// index, so if slot 1 is empty the member in slot 2 still goes to position 2.
        /// </summary>
        private void WarpPlayersToBossPosition()
        {
            for (int i = 0; i < m_members.Length; ++i)
            {
                if (Util.IsNull(m_members[i]))
                    continue;
                m_members[i].Warp(m_bossEncounterPositions[i].position);
                m_members[i].RotationY = m_bossEncounterPositions[i].rotation.eulerAngles.y;
            }
        }

        /// <summary>
        /// Village packets are ignored during a coop battle.
        /// </summary>
        protected override void ProcessVillagePacketInherit(ServerLibrary.IPacket packet)
        {
        }

        /// <summary>
        /// Virtual and nullable; here it is always PVE, which PrepareToStartGame passes to
        /// SyncUIData.
        /// </summary>
        protected virtual ServerLibrary.Packets.TicketType? GetTicketType()
        {
            return ServerLibrary.Packets.TicketType.PVE;
        }

        /// <summary>
        /// Fills the lobby UI from the packet, then locks it and starts its countdown. After five
        /// seconds it disposes the lobby UI and creates the local player, then the other players.
        /// The local player comes first, since the next lines call
        /// Engine.Player.CreateCoopIndicator. Only after everything is spawned does it lock user
        /// control and send the ready request. Control stays locked until OnGameStart handles the
        /// start packet.
        /// </summary>
        protected IEnumerator PrepareToStartGame(ServerLibrary.Packets.MultiBattleCoopMemberInfoPacket packet)
        {
            Debug.LogWarning("------------ Is Host : " + packet.IsHost);
            Engine.Engine.Instance.IsHost = packet.IsHost;

            SyncUIData(packet.TicketCount, packet.RemainSec, packet.Gem, packet.Gold, packet.Members, GetTicketType());
            // Once locked, CoopWaitingUI.OnMemberLeave ignores leaves, so the member list stays
            // fixed during the countdown.
            m_waitingUI.Lock();
            m_waitingUI.CountDownStart();
            yield return new WaitForSeconds(5.0f);

            InitBaseUI();
            Engine.Engine.Instance.PartyManager.ClearPreviousePlayMember(GetCombatType());

            // The same loop rebuilds the party manager's previous-play list and gathers every
            // class ID in the party. UnHoldUnUsed uses that set to release held player assets for
            // classes no member uses.
            var usedClassIDs = new HashSet<int>();
            foreach (var member in packet.Members)
            {
                usedClassIDs.Add(member.ClassID);
                Engine.Engine.Instance.PartyManager.AddPreviousePlayMember(GetCombatType(), member.UserID);
            }
            m_allPlayerAssetHolder.UnHoldUnUsed(usedClassIDs);

            // Disposing the lobby UI restores scene lights, fog and battle chat tabs and destroys
            // its preview creatures; the field is nulled because the lobby is gone.
            m_waitingUI.Dispose();
            m_waitingUI = null;
            SetAutoPlayButton();
            Engine.Engine.Instance.TimeOptionManager.ReplaceAll(packet.TimeOptionInfos);
            CreatePlayer(packet.Members, packet.spawnIndex);
            Engine.Engine.Instance.Player.CreateCoopIndicator();
            CreateMySideFriends(packet.Members, packet.spawnIndex);
            ApplyHallOfFlame(packet.Members);
            // Dynamic creature net IDs are seeded with this client's spawn index.
            Engine.Engine.Instance.InitDynamicCreatureNetID(packet.spawnIndex);

            //최적화 패치 코드
            if (Engine.Engine.Instance.IsHost && IsAllAIPlayer(packet.Members, packet.spawnIndex))
                Engine.Engine.Instance.HasToSync = SyncTo.GameServerSendSomePackets;

            // Runs after players and friends exist, because it only adjusts non-null entries in
            // m_members.
            AdjustMapRecommandGap();
            StartStageManager();
            m_cameraTargetChanger = new Engine.CameraTargetChanger();
            SpawnAllPlayers();
            RefreshUnderMyControl();
            Engine.Engine.Instance.UIContainer.CreateNotice(false,
                UIStringDatas.GetStringData(UIStringDatas.StringData.WaitingForOtherPlayer),
                null, string.Empty, NoticeWindow.CloseType.Timer, 20.0f);

            // Control is locked before the ready request is sent, so no input is possible between
            // being ready and the start packet.
            m_userControlLockHandle = Engine.Engine.Instance.UserControlHalt.LockHalt();
            SendReadyToStartRequestPacket();
        }

        /// <summary>
        /// Sets the Started state that ProcessFinishLevel requires. Releases the control lock taken
        /// in PrepareToStartGame, if one is held. It then starts the combat timer and hooks its
        /// time-over event to OnTimeOver.
        /// </summary>
        protected void OnGameStart()
        {
            SetLevelStartTime();
            StartedState();
            
            CallMultiBattleStartEvents();
            if (m_userControlLockHandle != null)
            {
                Engine.Engine.Instance.UserControlHalt.UnlockHalt(m_userControlLockHandle);
                m_userControlLockHandle = null;
            }
            ReleaseAIMembers();

            Engine.Engine.Instance.UIContainer.KillNotice();

            if (m_combatTimer != null)
            {
                m_combatTimer.Begin();
                m_combatTimer.OnTimeOver += OnTimeOver;
            }
        }

        /// <summary>
        /// Sets the finish state, notifies the server of the timeout, and pauses the AI of every
        /// non-null creature in the repository.
        /// </summary>
        private void OnTimeOver()
        {
            if (IsFinishedOrCompletedState())
            {
                // ProcessFinishLevel이 다음 프레임에서 실행 될 가능성을 제거 합니다.
                return;
            }

            // Leaving the Started state here also makes later ProcessFinishLevel calls stop at
            // their state check.
            FinishState();

            Engine.Engine.Instance.Network.Send(new ServerLibrary.Packets.CoopTimeoutNotifyPacket(), true);

            foreach (var creature in Engine.Engine.Instance.CreatureRepository.Targets)
            {
                if (Util.IsNull(creature))
                {
                    continue;
                }
                else
                {
                    creature.PauseAI(true);
                }
            }
        }

        /// <summary>
        /// Applies the per-creature gap adjustment to each non-null member slot.
        /// </summary>
        private void AdjustMapRecommandGap()
        {
            foreach (var creature in m_members)
            {
                if (false == Util.IsNull(creature))
                {
                    AdjustMapRecommandGap(creature);
                }
            }
        }

        /// <summary>
        /// Returns silently when no object is tagged Stage or none of its children has a stage
        /// manager, so a map without one still starts.
        /// </summary>
        private void StartStageManager()
        {
            GameObject mobGruop = GameObject.FindGameObjectWithTag("Stage");
            if (mobGruop == null)
            {
                return;
            }

            Logic.Stage.StageManagerScript stageMgr = mobGruop.GetComponentInChildren<Logic.Stage.StageManagerScript>();
            if (stageMgr == null)
            {
                return;
            }

            stageMgr.StartStageManager();
        }

        #region CreatureSpawnSystem

        /// <summary>
        /// spawnIndex must be within m_spawnPositions; position and facing come from that
        /// transform.
        /// </summary>
        protected override void GetInitialSpawnInfo(int spawnIndex, out Vector3 position, out float rotationY)
        {
            position = m_spawnPositions[spawnIndex].position;
            rotationY = m_spawnPositions[spawnIndex].transform.rotation.eulerAngles.y;
        }

        /// <summary>
        /// Respawns a creature where it stands, keeping its current position and facing.
        /// </summary>
        public override void GetRespawnInfo(CreatureScript target, out Vector3 position, out float rotationY)
        {
            position = target.Position;
            rotationY = target.RotationY;
        }

        #endregion

        #region Progress Finish Methods

        /// <summary>
        /// All four checks must pass: the game is not finished, the state is Started, this client
        /// is host, and the stage is cleared. Only then does it send the clear packet, stop syncing
        /// and finish. Non-host clients never send the clear packet from here.
        /// </summary>
        protected override void ProcessFinishLevel()
        {
            if (Engine.Engine.Instance.GameFinish)
            {
                return;
            }

            if (State != ProgressState.Started)
            {
                return;
            }

            if (Engine.Engine.Instance.IsHost == false)
            {
                return;
            }

            if (Engine.Engine.Instance.StageClearScript.IsCleared == false)
            {
                return;
            }

            Engine.Engine.Instance.Network.Send(new ServerLibrary.Packets.CoopLevelClearPacket(), true);
            Engine.Engine.Instance.HasToSync = SyncTo.None;
            FinishState();
        }

        /// <summary>
        /// An end packet that arrives while still waiting exits and locks packet popping without
        /// applying any rewards. Otherwise it applies the packet's values to the engine's managers
        /// and keeps the packet and reward items for the result screen. It then finishes, posts the
        /// leaderboard score and calls FinishCoop.
        /// </summary>
        protected void OnMultiBattleEnd(ServerLibrary.Packets.MultiBattleCoopEndPacket packet)
        {
            if (State == ProgressState.Waiting)
            {
                //PVP 도중에 상대편이 팅기면 종료 되는 것을 방지
                OnExit();
                Engine.Engine.Instance.PacketPopLocker.Locked = true;
                return;
            }

            SetLevelEndTime();
            var engine = Engine.Engine.Instance;
            // Old exp and level must be saved before DecideLevelAndExp and SetCreatureLevelExp
            // below overwrite them.
            engine.PlayerOldExp = engine.PlayerInfo.Exp;
            engine.PlayerOldLevel = engine.PlayerInfo.Level;

            m_multibattleCoopEndPacket = packet;
            engine.InventoryManager.CurrentSP = packet.SkillPoint;
            engine.Player.Stat.DecideLevelAndExp(packet.Level, packet.Exp);
            engine.SetCreatureLevelExp(packet.Level, packet.Exp);

            // The ticket record is always stored as PVE, whatever GetTicketType returns.
            var userTicketInfo = new ServerLibrary.Packets.UserTicketInfo();
            userTicketInfo.UserTicketType = ServerLibrary.Packets.UserTicketType.PVE;
            userTicketInfo.TicketCount = packet.TicketCount;
            userTicketInfo.RemainSec = packet.RemainSec;

            engine.TicketManager.Set(userTicketInfo.UserTicketType, userTicketInfo);

            engine.RestManager.RestTime = packet.RestSeconds;
            engine.InventoryManager.CurrentGem = packet.TotalGem;
            engine.InventoryManager.CurrentHonor = packet.TotalHonorPoint;
            engine.InventoryManager.RefreshStackItem(packet.PotionStackItem.StackItemTableID, packet.PotionStackItem.Count);

            var rewardItem = new ServerLibrary.Packets.MultiBattleCoopEndPacket.CoopRewardItemInfo();
            rewardItem.NetID = ServerLibrary.Packets.NetID.Invalid;
            // New items go into the inventory and are copied for the result screen; an empty array
            // leaves m_receivedRewardInventoryItems unchanged.
            if (packet.InventoryItems.Length > 0)
            {
                engine.InventoryManager.AddOrAppendItem(packet.InventoryItems, true, true);
                m_receivedRewardInventoryItems = new List<ServerLibrary.Packets.InventoryItem>(packet.InventoryItems);
            }
            if (packet.StackInventoryItems.Length > 0)
            {
                engine.InventoryManager.RefreshStackItem(packet.StackInventoryItems);
            }
            if (rewardItem.NetID != ServerLibrary.Packets.NetID.Invalid)
            {
                if (rewardItem.InventoryItem != null)
                {
                    engine.InventoryManager.AddOrAppendItem(rewardItem.InventoryItem, true, false);
                    if (m_receivedRewardInventoryItems == null)
                    {
                        m_receivedRewardInventoryItems = new List<ServerLibrary.Packets.InventoryItem>();
                    }
                    m_receivedRewardInventoryItems.Add(rewardItem.InventoryItem);
                }
                if (rewardItem.StackInventoryItem.StackItemTableID != StackItemTableID.Invalid)
                {
                    engine.InventoryManager.RefreshStackItem(rewardItem.StackInventoryItem.StackItemTableID, rewardItem.StackInventoryItem.Count);
                }
            }

            FinishState();

            //리더보드
            if (GetCombatType() == CombatType.EliteRaid || GetCombatType() == CombatType.Coop)
            {
                SocialPlatform.SocialPlatform.Instance.AddLeaderboardScore(packet.Result, 3);
            }
            
            FinishCoop(packet.Result);
        }

        /// <summary>
        /// Sorts my-side players by accumulated damage, highest first, and sums their damage. It
        /// gives dense ranks: equal damage shares a rank, and the next distinct value gets the
        /// following rank. For example, damages 500, 300, 300 and 100 get ranks 1, 2, 2 and 3.
        /// </summary>
        protected MultiBattleRewardData[] SortDamageRank()
        {
            var Members = Util.GetMySidePlayers(m_members);
            var result = new MultiBattleRewardData[Members.Count];

            int totalDamage = 0;
            int nowRank = 1;
            // Comparing right to left gives descending order.
            Members.Sort((left, right) => { return right.AccDamageToMonsters.CompareTo(left.AccDamageToMonsters); });

            for (int i = 0; i < Members.Count; ++i)
            {
                totalDamage += Members[i].AccDamageToMonsters;
            }

            for (int i = 0; i < Members.Count; ++i)
            {
                // Rank only advances when damage differs from the previous player, so ties keep
                // the same rank.
                if (i > 0 && Members[i - 1].AccDamageToMonsters != Members[i].AccDamageToMonsters)
                {
                    nowRank++;
                }
                
                result[i] = AIPlayerDataMaker(Members[i], totalDamage, nowRank);
            }
            return result;
        }

        /// <summary>
        /// Looks up the creature's NetID in the end packet's per-player reward infos and uses that
        /// gacha result. If none is found, it uses an empty gacha (GachaType.None) and marks a
        /// guest: a creature that is not the local player and has an invalid UserID. Damage share
        /// is a rounded percentage; 300 of a total of 1200 gives 25. A zero total gives 0, which
        /// avoids dividing by zero.
        /// </summary>
        private MultiBattleRewardData AIPlayerDataMaker(Engine.CreatureScript creature, int totalDamage, int rank)
        {
            var rewardInfos = m_multibattleCoopEndPacket.CoopRewardItemPlayerInfos;

            for (int i = 0; i < rewardInfos.Length; i++)
            {
                if (rewardInfos[i].NetID == creature.NetID)
                {
                    var dealDamage = creature.AccDamageToMonsters;
                    return new MultiBattleRewardData
                        (creature.NetID,
                        rewardInfos[i].GachaResult,
                        creature.IsMySelf,
                        totalDamage > 0 ? (int)System.Math.Round(dealDamage * 100.0f / totalDamage) : 0,
                        rank);
                }
            }

            var gachaResult = new GachaResult();
            gachaResult.GachaType = GachaType.None;
            bool isGuest = !creature.IsMySelf && creature.UserID == ServerLibrary.Packets.UserID.Invalid;

            return new MultiBattleRewardData
                        (creature.NetID,
                        gachaResult,
                        creature.IsMySelf,
                        totalDamage > 0 ? (int)System.Math.Round(creature.AccDamageToMonsters * 100.0f / totalDamage) : 0,
                        rank,
                        isGuest,
                        creature.UserID);
        }

        /// <summary>
        /// Waits the delay first. A win sets the finish state before showing the result; other
        /// results are shown directly.
        /// </summary>
        protected override IEnumerator WaitAndShowResult(BattleResultType brt, float delay)
        {
            yield return new WaitForSeconds(delay);

            if (brt == BattleResultType.Win)
            {
                FinishState();
                ShowResult(brt);
            }

            else
                ShowResult(brt);
        }

        /// <summary>
        /// Switches to the PVP result scene, routes its exit to OnExit, and fills it from the
        /// stored end packet. That includes the ranks from SortDamageRank and the saved reward
        /// items, or null when none were received.
        /// </summary>
        protected override void SetSceneData(BattleResultType brt)
        {
            var uiContainer = Engine.Engine.Instance.UIContainer;
            uiContainer.SceneChange(UIContainer.SceneType.ScenePVPResult);
            var result = uiContainer.GetComponentInChildren<PVPResultScene>();
            result.OnExit = OnExit;
            var playTime = GetLevelElapsedTime(10000000);
            // Exp gained is the packet's exp minus the exp OnMultiBattleEnd kept before it set the packet's.
            var levelUpExp = m_multibattleCoopEndPacket.Exp - Engine.Engine.Instance.PlayerOldExp;
            result.SetData(brt == BattleResultType.Win,
                brt == BattleResultType.Win ? UIStringDatas.GetStringData(UIStringDatas.StringData.ResultWin) : UIStringDatas.GetStringData(UIStringDatas.StringData.ResultLose),
                UIUnitConverter.SecondsToTime(playTime),
                m_multibattleCoopEndPacket.Level,
                levelUpExp,
                m_multibattleCoopEndPacket.TotalGold,
                m_multibattleCoopEndPacket.RewardGachaResults,
                SortDamageRank(),
                m_receivedRewardInventoryItems != null ? m_receivedRewardInventoryItems.ToArray() : null);
        }

        #endregion
    }

    #endregion
}
