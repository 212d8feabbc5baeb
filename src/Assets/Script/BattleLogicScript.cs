/*
 * Base logic for combat scenes. A progress state of Waiting, Started, Finished or Completed gates
 * the per-frame work in UpdateInherit. Level time is measured in DateTime ticks.
 * Designer-configured event sockets fire at start, on the event button, and when total won gold
 * passes a threshold. Subclasses supply ProcessFinishLevel, which runs every frame after the
 * timer, events, UI and death checks, and OnSendGiveUpPacket, which runs when the player gives up
 * or ends the game. A player death leads to a stat-based free revive, a gem-paid revive confirmed
 * by the game server, or a game-over flag exposed through GameOverCauseDeath. Player offence and
 * defence are scaled toward the map's recommended values using disposable handles keyed by NetID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using Debug = UnityEngine.Debug;

namespace Assets.Script
{
/// <summary>
/// 게임안에서 공통으로 사용될 로직을 규정하는 인터페이스와 베이스 구현.
/// </summary>
public abstract class BattleLogicScript : BaseLogicScript, IEventReceiverContainer
{
    protected enum ProgressState
    {
        Waiting,
        Started,
        Finished,
        Completed
    }

    protected enum ExitScene
    {
        SelectPC,
        Village,
    }
    public enum KillInfoDisplay
    {
        Kill,
        Remain,
        RescueHostages,
        KillToads,
        None = 100
    }

    /// <summary>
    /// DateTime ticks are 100 ns, so 10,000,000 ticks make one second.
    /// </summary>
    protected const long Second = 10000000L;
    
    public GameObject m_showWindowCameraPrefab = null;
    public EventReceiveSocket[] m_startEvents = new EventReceiveSocket[0];
    public EventReceiveSocket[] m_buttonEvents = new EventReceiveSocket[0];
    public EventReceiveSocketByWinGold[] m_winGoldEvents = new EventReceiveSocketByWinGold[0];
    public DummyTargetScript m_stageClearTarget = null;
    public bool m_disableNavMeshWhenClear = false;
    public KillInfoDisplay m_killInfoDisplay = KillInfoDisplay.Kill;
    public int m_eventLaunchCount = -1;
    public float m_eventCoolTime = 0;
    public bool m_hideWeatherWhenResult = false;
    public float m_spawnDelay = 0.3f;
    public bool m_enableResultCameraLight = false;
    [When("m_enableResultCameraLight", true)]
    public float m_resultCameraLightIntensity = 1.0f;
    [When("m_enableResultCameraLight", true)]
    public bool m_applyCameraLightToBg = false;
    protected CombatTimer m_combatTimer = null;
    public bool m_doNotSpawnPlayer = false;
    public bool m_doNotDisplayRoomName = false;


    /// <summary>
    /// Upper bound on elapsed time, in ticks. long.MaxValue leaves the time uncapped until
    /// SetLevelMaxTime is called.
    /// </summary>
    protected long m_levelMaxTime = long.MaxValue;
    private long m_levelStartTime;
    private long m_levelEndTime;

    /// <summary>
    /// Starts as Started, so a subclass that never calls WaitingState gets full updates from the
    /// first frame.
    /// </summary>
    private ProgressState m_state = ProgressState.Started;
    /// <summary>
    /// Read by OnExit. OnEndGame switches it to SelectPC, and OnGiveUpAndReserveGotoVillage
    /// switches it back to Village.
    /// </summary>
    private ExitScene m_reservedExitScene = ExitScene.Village;
    protected int m_prevMonsterKillInfo = -1;

    private SelectDungeonAction m_selectDungeon;
    private readonly Dictionary<NetID, IAttachValueHandle> m_offenceHandle = new Dictionary<NetID, IAttachValueHandle>();
    private readonly Dictionary<NetID, IAttachValueHandle> m_defenceHandle = new Dictionary<NetID, IAttachValueHandle>();

    private PlayerDeadAliveEventCaller m_playerDeadAliveEventCaller;
    private bool m_gameOverCauseDeath = false;
    /// <summary>
    /// Limits the stat-based free revive to one roll for the lifetime of this instance.
    /// </summary>
    protected bool m_revivedByOption = false;

    
    abstract protected void ProcessFinishLevel();
    abstract protected void OnSendGiveUpPacket();
    
    protected void SetLevelStartTime()
    {
        m_levelStartTime = DateTime.Now.Ticks;
    }
    protected void SetLevelStartTime(long value)
    {
        m_levelStartTime = value;
    }
    protected void SetLevelEndTime()
    {
        m_levelEndTime = DateTime.Now.Ticks;
    }
    protected void SetLevelEndTime(long value)
    {
        m_levelEndTime = value;
    }
    /// <summary>
    /// Takes seconds and stores ticks. For example, 300 becomes 3,000,000,000.
    /// </summary>
    protected void SetLevelMaxTime(long second)
    {
        m_levelMaxTime = second * Second;
    }
    /// <summary>
    /// Computes end minus start, clamps the result into the range from 0 to m_levelMaxTime, then
    /// truncates by baseUnit; the default unit gives whole seconds. Example: 125,000,000 ticks with
    /// a 10 s cap clamps to 100,000,000 and returns 10. An end time earlier than the start returns
    /// 0.
    /// </summary>
    protected int GetLevelElapsedTime(int baseUnit = (int) Second)
    {
        var levelElapsedTime = m_levelEndTime - m_levelStartTime;
        levelElapsedTime = Math.Min(m_levelMaxTime, Math.Max(0, levelElapsedTime));
        return (int) (levelElapsedTime / baseUnit);
    }

    protected override SceneLogicType GetSceneLogicType()
    {
        return SceneLogicType.Combat;
    }

    protected ProgressState State
    {
        get { return m_state; }
    }

    protected void WaitingState()
    {
        m_state = ProgressState.Waiting;
    }

    /// <summary>
    /// Also turns off whispering in the chat dialog for the combat.
    /// </summary>
    protected void StartedState()
    {
        Engine.Engine.Instance.UIContainer.GetChatDialog.canWhisperInCombat = false;
        m_state = ProgressState.Started;
    }

    /// <summary>
    /// Sets the engine-wide GameFinish flag. Passing false leaves the combat timer running.
    /// </summary>
    protected void FinishState(bool stopTimer = true)
    {
        Engine.Engine.Instance.GameFinish = true;
        m_state = ProgressState.Finished;
        if (stopTimer && null != m_combatTimer)
            m_combatTimer.Stop();
    }

    protected void CompletedState()
    {
        m_state = ProgressState.Completed;
        if (null != m_combatTimer)
            m_combatTimer.Stop();
    }

    protected bool IsFinishedOrCompletedState()
    {
        if (m_state == ProgressState.Finished)
            return true;

        if (m_state == ProgressState.Completed)
            return true;

        return false;
    }

    /// <summary>
    /// Sends the request through a coroutine. Success goes to OnLoadingCompletSuccess, and failure
    /// opens a notice whose buttons exit the scene.
    /// </summary>
    protected void NotifyLoadingComplete()
    {
        // 로딩이 완료됨을 서버에 알림
        var request = new LoadingCompleteRequestPacket();
        var loadingComplete = new PacketBoomerangForGameServer<LoadingCompleteRequestPacket, LoadingCompleteConfirmPacket>(request);
        StartCoroutine(
            loadingComplete.Go(this,
                //성공
                OnLoadingCompletSuccess,
                true,
                //실패
                OnLoadingCompleteFail,
                false
            ));
    }

    /// <summary>
    /// Both dialog buttons call OnExit, so the reserved exit scene decides where the player goes.
    /// </summary>
    private void OnLoadingCompleteFail(PacketBoomerangResult obj)
    {
        Engine.Engine.Instance.UIContainer.CreateDialog(0,
            UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
            UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
            UIStringDatas.GetStringData(UIStringDatas.StringData.RoomIDNotExist),
            OnExit,
            OnExit,
            9999999);
    }

    /// <summary>
    /// Only Defence and EliteRaid combats show the room-ID dialog, using the room ID returned by
    /// the server.
    /// </summary>
    protected virtual void OnLoadingCompletSuccess(LoadingCompleteConfirmPacket packet)
    {
        if (packet.IsSuccess == false)
        {
            OnExit();
        }

        switch (Engine.Engine.Instance.CombatType)
        {
            case CombatType.Defence:
            case CombatType.EliteRaid:
                //방번호 다이얼로그 생성
                m_attachComponent.MultiPlayDialogShowRoomID(GetCombatType(), Engine.Engine.Instance.MapID, packet.RoomID);

                break;
        }
    }

    protected bool GameOverCauseDeath
    {
        get { return m_gameOverCauseDeath; }
    }

    protected void PlayerEnter()
    {
        StartCoroutine(EnterCoroutine());
    }

    /// <summary>
    /// Hides the player and locks user control for m_spawnDelay seconds; a delay of zero or less
    /// skips the wait. The handle returned by LockHalt must be passed back to UnlockHalt. After
    /// that, the player either just stands, with the room name shown here, or plays the spawn,
    /// which shows the room name through OnSpawnEnd.
    /// </summary>
    private IEnumerator EnterCoroutine()
    {
        var player = Engine.Engine.Instance.Player;
        Engine.Engine.Instance.Player.Hide(CreatureHide.All);
        var handle = Engine.Engine.Instance.UserControlHalt.LockHalt();
        
        if (0 < m_spawnDelay)
            yield return new WaitForSeconds(m_spawnDelay);

        Engine.Engine.Instance.UserControlHalt.UnlockHalt(handle);
        Engine.Engine.Instance.Player.Hide(CreatureHide.None);

        if (m_doNotSpawnPlayer)
        {
            player.Stand();

            //방 이름 표시
            if (m_doNotDisplayRoomName == false)
            {
                CombatUI.CreateRoomNameDisplay();
            }
        }
        else
        {
            player.Spawn(player.Position, player.RotationY, player.DealsWhenSpawn, OnSpawnEnd);
        }
    }

    /// <summary>
    /// Returns null when the room name is disabled, so Spawn receives no end callback.
    /// </summary>
    protected System.Action OnSpawnEnd
    {
        get
        {
            if (m_doNotDisplayRoomName)
                return null;
            return CombatUI.CreateRoomNameDisplay;
        }
    }

    /// <summary>
    /// Hooks player death, reuses the CombatTimer already on the object or adds one, and shows the
    /// event button only when button events are configured.
    /// </summary>
    protected override void InitInherit()
    {
        m_playerDeadAliveEventCaller = new PlayerDeadAliveEventCaller();
        m_playerDeadAliveEventCaller.OnPlayerDead += OnPlayerDead;

        m_combatTimer = gameObject.GetComponent<CombatTimer>();
        if (null == m_combatTimer)
        {
            m_combatTimer = gameObject.AddComponent<CombatTimer>();
        }

        if (0 < m_buttonEvents.Length)
        {
            Engine.Engine.Instance.UIContainer.CombatHUDScene.SetEventButtonState(true, EventButtonAction, m_eventCoolTime, m_eventLaunchCount);
        }
    }

    /// <summary>
    /// Presses are ignored outside the Started state, so waiting or finished levels cannot fire
    /// button events.
    /// </summary>
    void EventButtonAction()
    {
        if (State != ProgressState.Started)
            return;

        foreach (var eventSocket in m_buttonEvents)
            eventSocket.Activate(Engine.Engine.Instance.Player, gameObject);
    }

    protected void OnRevival()
    {
        Util.EditorDebugModeLog("Revival");
    }

    /// <summary>
    /// Stops the timer first. In combats that allow revival, these checks run in order: the free
    /// revive by stat, then a stage already decided as cleared (which returns without setting game
    /// over), then cost and count. Example: a cost of 50 gems while holding 30 goes straight to
    /// OnReviveNo. Otherwise the revive dialog opens, the auto-play progress dialog is hidden in a
    /// normal auto-repeat run, and the HUD attack, guard, skill and command buttons are forced to
    /// release. Combats without revival set game over at once.
    /// </summary>
    protected virtual void OnPlayerDead()
    {
        if (null != m_combatTimer)
        {
            m_combatTimer.Stop();
        }

        if (CombatTypeHelper.IsRevivePossible(Engine.Engine.Instance.CombatType))
        {
            if (ReviveCheckByOption())
            {
                return;
            }

            if (Engine.Engine.Instance.StageClearScript.DecidedToBeCleard)
            {
                //결정을 내렸다면 부활 필요 없음.
                return;
            }

            var gem = Engine.Engine.Instance.InventoryManager.CurrentGem;
            if (FormulaTable.Get(FormulaDataTitle.Revive_Using_Gem).Value > gem.RawValue ||
                Engine.Engine.Instance.Player.ReviveCount >= FormulaTable.GetReviveCount(Engine.Engine.Instance.CombatType))
            {
                OnReviveNo();
            }
            else
            {
                var engine = Engine.Engine.Instance;
                var ui = engine.UIRoot.GetComponentInChildren<UIContainer>();
                ui.CreateRespawnDialog(engine.CombatType, OnReviveYes, OnReviveNo);
                var combatType = engine.CombatType;
                var autoGameMode = engine.AutoGameMode;
                if (autoGameMode == AutoGameMode.RepeatCurrentLevel && combatType == CombatType.Normal)
                {
                    ui.AutoPlayProgressDialogVisible(false);
                }

                var combatHUDScene = ui.CombatHUDScene;
                if (combatHUDScene == null)
                    return;

                Util.DevLog("CombatHUD Attack Button Release");
                combatHUDScene.ForceButtonRelease(CombatButtonType.NormalAttack);
                combatHUDScene.ForceButtonRelease(CombatButtonType.Guard);
                combatHUDScene.ForceButtonRelease(CombatButtonType.Skill1);
                combatHUDScene.ForceButtonRelease(CombatButtonType.Skill2);
                combatHUDScene.ForceButtonRelease(CombatButtonType.Command);
            }
        }
        else
        {
            m_gameOverCauseDeath = true;
        }
    }

    /// <summary>
    /// The flag is set before the roll, so a failed roll also uses up the single chance. Returns
    /// true only after a successful revive, which restarts the timer and revives in place with
    /// ReviveRecoveryPercent.
    /// </summary>
    private bool ReviveCheckByOption()
    {
        if (m_revivedByOption == true)
        {
            return false;
        }

        m_revivedByOption = true;

        if (Util.RandomSuccessMan(Engine.Engine.Instance.Player.Stat.ReviveChancePercent.Raw) == false)
        {
            return false;
        }

        if (m_combatTimer != null)
        {
            m_combatTimer.Begin();
        }

        Engine.Engine.Instance.Player.Revive(Engine.Engine.Instance.Player.Position, Engine.Engine.Instance.Player.RotationY, (int)Engine.Engine.Instance.Player.Stat.ReviveRecoveryPercent.Raw);
        return true;
    }

    /// <summary>
    /// The revive goes through the server, and the result is handled in OnBattleReviveConfirm.
    /// </summary>
    void OnReviveYes()
    {
        Util.DevLog("다시 살아난다.");

        var packet = new BattleReviveRequestPacket();
        PacketBoomerangForGameServer<BattleReviveRequestPacket, BattleReviveConfirmPacket> boomerang = new PacketBoomerangForGameServer<BattleReviveRequestPacket, BattleReviveConfirmPacket>(packet);
        StartCoroutine(boomerang.Go(this, OnBattleReviveConfirm));
    }

    /// <summary>
    /// Marks game over. In a normal auto-repeat run, it also removes the progress dialog and sets
    /// auto mode to None so the repetition stops.
    /// </summary>
    void OnReviveNo()
    {
        Util.DevLog("그냥 죽는다");
        var engine = Engine.Engine.Instance;
        m_gameOverCauseDeath = true;
        var combatType = engine.CombatType;
        var autoGameMode = engine.AutoGameMode;

        if (combatType == CombatType.Normal && autoGameMode == AutoGameMode.RepeatCurrentLevel)
        {
            engine.UIContainer.AutoPlayProgressDialogDestroy();
            engine.AutoGameMode = AutoGameMode.None;
        }
    }

    /// <summary>
    /// A failed result means game over. On success, the auto-play dialog hidden in OnPlayerDead is
    /// shown again, the timer restarts, the gem count is taken from the server's remaining value,
    /// and the player is revived in place.
    /// </summary>
    void OnBattleReviveConfirm(BattleReviveConfirmPacket packet)
    {
        if (packet.Result != BattleReviveConfirmPacket.ResultType.Success)
        {
            m_gameOverCauseDeath = true;
            return;
        }

        var engine = Engine.Engine.Instance;
        var combatType = engine.CombatType;
        var autoGameMode = engine.AutoGameMode;

        if (combatType == CombatType.Normal && autoGameMode == AutoGameMode.RepeatCurrentLevel)
        {
            engine.UIContainer.AutoPlayProgressDialogVisible(true);
        }

        if (m_combatTimer != null)
        {
            m_combatTimer.Begin();
        }

        engine.InventoryManager.CurrentGem = packet.RemainGem;

        engine.Player.Revive(Engine.Engine.Instance.Player.Position, Engine.Engine.Instance.Player.RotationY, 10000);
    }

    /// <summary>
    /// Builds the combat UI with OnEndGame and the give-up handler, and resets the dungeon action's
    /// IsAgainResult flag.
    /// </summary>
    protected override HUDScene InitUI()
    {
        // UI 초기화
        m_combatUI = new CombatUI(OnEndGame, this);
        m_combatUI.OnGiveUpAndReserveGotoVillage += OnGiveUpAndReserveGotoVillage;
        m_selectDungeon = Engine.Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();
        m_selectDungeon.IsAgainResult = false;
        return m_combatUI.CombatHUDScene;
    }

    protected void OnExit()
    {
        if (ExitScene.SelectPC == m_reservedExitScene)
        {
            OnGotoSelectPC();
        }
        else
        {
            OnGotoVillage();
        }
    }

    /// <summary>
    /// Nothing runs while Waiting, not even the timer. The order is: timer, start events, gold
    /// events, UI, death check, the subclass finish check, then the back button. Flags set by the
    /// death callbacks in a frame are therefore already in place when ProcessFinishLevel runs.
    /// </summary>
    protected override void UpdateInherit()
    {
        if (State == ProgressState.Waiting)
            return;
        
        if (null != m_combatTimer)
        {
            m_combatTimer.Process();
        }

        CallStartEvents();
        CallWinGoldEvents();

        m_combatUI.Update();

        m_playerDeadAliveEventCaller.Update();
        ProcessFinishLevel();

        CheckQuitButton();
    }

    /// <summary>
    /// On pause, shows the system dialog unless a tutorial is running, a finished stage has a
    /// pending stage guide, or the combat is FreeForAll or GuildBattle.
    /// </summary>
    protected virtual void OnApplicationPause(bool pause)
    {
        if (true == pause)
        {
            TutorialGuideManager tutorialManager = Engine.Engine.Instance.TutorialGuideManager;
            if (true == tutorialManager.TutorialStarted)
                return;
            
            if (State == ProgressState.Finished && tutorialManager.CanPlayNext(TutorialGuideInfo.GuideForType.Stage))
                return;

            if (Engine.Engine.Instance.CombatType != CombatType.FreeForAll && Engine.Engine.Instance.CombatType != CombatType.GuildBattle)
            {
                m_combatUI.CombatHUDScene.ShowSystemDialog(Engine.Engine.Instance.HasToSync != SyncTo.VillageServer);
            }
        }
    }

    /// <summary>
    /// Handles a back press as a priority chain, where the first matching case consumes the press:
    /// restore hidden UI, skip during tutorials, close an open chat window, then stop if
    /// DialogManager.PopList returns false. Only after that does it show the system dialog during
    /// regular combat, or exit from the result screen.
    /// </summary>
    protected override void CheckQuitButton()
    {
        if (false == IsPressBackButton())
            return;

        if (m_combatUI.CombatHUDScene == null && false == m_selectDungeon.IsAgainResult)
            return;

        if (Engine.Engine.Instance.IsHideUI)
        {
            Engine.Engine.Instance.IsHideUI = false;
            return;
        }
        TutorialGuideManager tutorialManager = Engine.Engine.Instance.TutorialGuideManager;
        if (State == ProgressState.Finished && tutorialManager.CanPlayNext(TutorialGuideInfo.GuideForType.Stage))
            return;

        if (true == Engine.Engine.Instance.TutorialGuideManager.TutorialStarted)
            return;

        var chatDialog = Engine.Engine.Instance.UIContainer.GetChatDialog;

        if (chatDialog != null && chatDialog.NowChatWindowState)
        {
            chatDialog.NowChatWindowState = false;
            return;
        }
        if (DialogManager.PopList() == false)
            return;

        if (m_combatUI.IsResult == false && m_combatUI.CombatHUDScene != null &&
            Engine.Engine.Instance.CombatType != CombatType.GuildBattle &&
            Engine.Engine.Instance.CombatType != CombatType.FreeForAll)
        {
            m_combatUI.CombatHUDScene.ShowSystemDialog(Engine.Engine.Instance.HasToSync != SyncTo.VillageServer);
        }
        else if (m_combatUI.IsResult)
        {
            OnExit();
        }
    }

    /// <summary>
    /// Each socket fires at most once, when total won gold reaches its threshold (&gt;=). Example:
    /// thresholds 100 and 500 with a total of 120 fire only the first. m_used keeps a socket from
    /// firing again.
    /// </summary>
    private void CallWinGoldEvents()
    {
        foreach (var evetSocket in m_winGoldEvents)
        {
            if(true == evetSocket.m_used)
                continue;

            if(Engine.Engine.Instance.CombatRecorder.GetTotalWinGold().RawValue >= evetSocket.m_winGold)
            {
               evetSocket.m_used = true;
               evetSocket.m_receiveSocket.Activate(Engine.Engine.Instance.Player, gameObject);
            }

            
        }
    }
    /// <summary>
    /// Set only once the state is Started, so the start events wait through Waiting and then fire
    /// exactly once.
    /// </summary>
    private bool m_startEventCalled = false;

    private void CallStartEvents()
    {
        if (m_startEventCalled)
            return;

        if (State != ProgressState.Started)
            return;

        m_startEventCalled = true;

        foreach (var eventSocket in m_startEvents)
            eventSocket.Activate(Engine.Engine.Instance.Player, gameObject);
    }

    /// <summary>
    /// Handles no packets itself and returns false for every packet.
    /// </summary>
    protected override bool ProcessPacketInherit(IPacket packet)
    {
        return false;
    }

    /// <summary>
    /// The destination is reserved before the packet is sent, so a later OnExit goes to the
    /// village.
    /// </summary>
    void OnGiveUpAndReserveGotoVillage()
    {
        m_reservedExitScene = ExitScene.Village;
        OnSendGiveUpPacket();
    }

    /// <summary>
    /// Reserves the character-select scene before giving up, so a later OnExit leads there.
    /// </summary>
    protected override void OnEndGame()
    {
        m_reservedExitScene = ExitScene.SelectPC;
        OnSendGiveUpPacket();
    }

    protected void OnGiveUpTransactionUnLock()
    {
    }

    /// <summary>
    /// Returns early for an unknown map. If the start is not regular, level, exp, offence and
    /// defence are first forced to the map's recommended values. Old handles are cleared so the Add
    /// calls below cannot hit a duplicate key. If total defence then exceeds maxDefenceAdd, the
    /// defence handle is dropped and base defence is pinned to the cap. Example: a cap of 500 with
    /// a total of 620 leaves m_defence at 500.
    /// </summary>
    protected void AdjustMapRecommandGap(CreatureScript player)
    {
        var map = MapTable.Get(Engine.Engine.Instance.MapID);

        if (null == map)
            return;

        var netID = player.NetID;

        if (false == Engine.Engine.Instance.IsRegularStart)
        {
            //줄세우기
            player.Stat.DecideLevelAndExp(new Level(map.RecommendInfo.RecommendLevel), Exp.Zero);
            player.Stat.m_offence = map.RecommendInfo.RecommendOffence;
            player.Stat.m_defence = map.RecommendInfo.RecommendDeffence;
        }

        ClearMapHudleHandle(netID);

        Util.DevLog("** Adjust Map Hurdle for " + player.Name);

        int offenceAdd;
        int defenceAdd;
        int maxDefenceAdd;
        var recommandInfo = map.RecommendInfo;
        recommandInfo.AdjustMapRecommandGap(player.Stat, out offenceAdd, out defenceAdd, out maxDefenceAdd);

        //추가 공격력
        m_offenceHandle.Add(netID, player.Stat.TotalOffence.AddIntPercent(offenceAdd));
        //추가 방어력
        m_defenceHandle.Add(netID, player.Stat.TotalDefence.AddIntPercent(defenceAdd));
        if (player.Stat.TotalDefence.Int > maxDefenceAdd)
        {
            m_defenceHandle[netID].Dispose();
            m_defenceHandle.Remove(netID);

            player.Stat.TotalDefence.Clear();
            player.Stat.m_defence = maxDefenceAdd; //추가 방어력 하드락
        }

        StringBuilder builder = new StringBuilder();
        builder.AppendLine("- Adjusted Offence : " + player.Stat.FinalOffenceValue);
        builder.AppendLine("- Adjusted Defence : " + player.Stat.FinalDefenceValue);

        Util.DevLog(builder.ToString());
    }
    /// <summary>
    /// Disposing each handle removes its stat bonus. It does nothing for a NetID that has no
    /// handles.
    /// </summary>
    protected void ClearMapHudleHandle(NetID netID)
    {
        if (m_offenceHandle.ContainsKey(netID))
        {
            m_offenceHandle[netID].Dispose();
            m_offenceHandle.Remove(netID);
        }
        if (m_defenceHandle.ContainsKey(netID))
        {
            m_defenceHandle[netID].Dispose();
            m_defenceHandle.Remove(netID);
        }
    }

    #region EventReceiverSockets Check

    /// <summary>
    /// Yields labelled socket groups. Each gold socket gets its own entry, titled with its
    /// threshold directly appended, for example "Win Gold500".
    /// </summary>
    public virtual IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays
    {
        get
        {
            yield return new KeyValuePair<string, EventReceiveSocket[]>("Start", m_startEvents);
            yield return new KeyValuePair<string, EventReceiveSocket[]>("Event Button", m_buttonEvents);
            foreach (var eventReceiveSocketByWinGold in m_winGoldEvents)
            {
                string title = string.Format("Win Gold{0}", eventReceiveSocketByWinGold.m_winGold);
                yield return new KeyValuePair<string, EventReceiveSocket[]>(title, new[] { eventReceiveSocketByWinGold.m_receiveSocket });
            }
        }
    }

    public void EventReceiverSocketsCleaning()
    {
        foreach (var pair in EventReceiverSocketArrays)
            EventReceiverSocketsCleaner.Cleaning(pair.Value);
    }

    #endregion
    /// <summary>
    /// Every branch returns 5.0, so the delay is currently the same for each class.
    /// </summary>
    protected float VictoryDelay
    {
        get
        {
            switch (Engine.Engine.Instance.PCClassID)
            {
                case PCClassTable.WARRIOR:
                    return 5.0f;
                case PCClassTable.MAGE:
                    return 5.0f;
                case PCClassTable.THIEF:
                    return 5.0f;
                default:
                    return 5.0f;
            }
        }
    }

    public override VillageUserState CurrentVillageUserState
    {
        get { return VillageUserState.BATTLE; }
    }
}
}
