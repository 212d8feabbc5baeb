/*
 * Shows the end-of-combat result panel: it picks a win or lose layout, animates the experience bar
 * from the pre-battle value to the current one, and fills one reward slot per configured position.
 * Awake builds the slots, fades the panel in and, when no auto mode is running, disables the
 * buttons. setData then fills in every label and starts the gauge. When the gauge animation ends,
 * CheckResultEvents walks a chain of follow-up dialogs through m_nextCheckEvent, and each dialog
 * hands CheckResultEvents back as its close callback. Retry and next-stage moves wait for a server
 * mission update before changing map, with m_worldMapRepeatType remembering which move was asked
 * for.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// 컴뱃 결과 창.. 클리어 or 패배
/// </summary>
//4 : 아이템, 경험치, 달성도, 걸렸던 시간
//1 : 다시하기
//1 : 맵 이동하기
//2 : 무기창 가기
//2 : 나가기

public class ResultDialog : MonoBehaviour
{
    /// <summary>
    /// Records which move was requested while the mission update round trip is pending; it is reset
    /// to None once the reply has been handled.
    /// </summary>
    private enum MapRepeatType
    {
        Retry,
        NextStage,
        None,
    }

    /// <summary>
    /// Steps of the post-result dialog chain. The field using it is never initialised, so it starts
    /// at LevelUp, the zero value.
    /// </summary>
    enum resultEvent 
    {
        LevelUp,
        OpenNewStage,
        Fail,
        Tutorial,
    }

    public UILabel _spendTimeLabel;
    public UILabel _levelNameLabel;
    public UILabel _expLabel;
    public UILabel _rewardEXPLabel; //보상경험치
    public UILabel _rewardGoldLabel;    //보상 골드
    public UILabel _rewardSpendTime;


    public UILabel _rewardEXPValueLabel; //보상경험치
    public UILabel _rewardGoldValueLabel;    //보상 골드
    public GameObject m_winContainer = null;
    public GameObject m_loseContainer = null;
    
    public UILabel m_inventoryButtonLabel;   //장비보기 라벨
    public UILabel m_exitButtonLabel;    //나가기 라벨
    public UILabel m_retryButtonLabel;//다시하기 라벨
    public UILabel m_nextStageButtonLabel;    //전진하기 라벨
    public UILabel m_worldmapButtonLabel;
    public UISprite m_winnerIcon0 = null;  //승리아이콘
    public UISprite m_winnerIcon1 = null;  //승리아이콘
    public UISprite m_winnerIcon2 = null;  //승리아이콘


    /// <summary>
    /// Target of the next/previous stage button, computed in setData; Invalid means there is no
    /// target.
    /// </summary>
    public MapID MapIdToMove = MapID.Invalid;
    /// <summary>
    /// Star sprites that are switched on by index, from 0 up to the incremented grade.
    /// </summary>
    public UISprite[] m_clearGradeSprites = null;

    public UIProgressEx _expGauge; //경험치 게이지..
    public UISprite _expGuageEff; //경험치 게이지..

    public UIButton m_inventoryButton; // InventoryDialog
    public UIButton m_exitButton; //NextStageDialog
    public UIButton m_retryButton; // ReturnMainDialog
    public UIButton m_worldMapButton;   //월드맵으로 이동 버튼

    public UIButton m_nextStageButton; //다음 스테이지단계로

    public InventoryEquipSlot m_inventoryEquipSlotPrefeb;
    /// <summary>
    /// The number of positions fixes how many reward slots Awake creates; the positions serve only
    /// as coordinates.
    /// </summary>
    public GameObject[] m_equipRendererPositions;

    public GameObject m_equipRendererEffectPrefab;

    public GameObject m_levelUpObject;

    public UIButton m_nextStageDisableButton;

    public UILabel m_nextStageDisableButtonLabel;
    
    /// <summary>
    /// Holds one slot per position, filled in order using m_rewardCount as the index.
    /// </summary>
    private List<InventoryEquipSlot> m_rendererList = new List<InventoryEquipSlot>();

    /// <summary>
    /// Delay in seconds before ShowNewBox runs.
    /// </summary>
    public float m_time = 1f;

    public Action OnExit;

    public Action OnRevival;
    
    public UIGrid UiGrid;

    public UISprite expEventSprite;
    public UILabel expEvnetLabel;
    public UISprite goldEventSprite;
    public UILabel goldEvnetLabel;
    public QuestBarDialog questBarDialogPrefab; //퀘스트 바

    private QuestBarDialog m_questBar; //퀘스트 바

    /// <summary>
    /// These flags are set in setData and read by the gauge callbacks to decide whether any
    /// follow-up dialog is needed.
    /// </summary>
    private bool m_isOpenNewStage = false; //신규 던전 개방.. 확인용..
    private bool m_isDeadResult = false; //죽었는지 확인..
    private bool m_isLevelup = false; //레벨업 했는지 확인..
    private bool m_isCanRevival = false; // 부활가능여부
    /// <summary>
    /// Current step of the dialog chain. It is advanced before each dialog opens, so a re-entrant
    /// call from the dialog's close callback moves to the next step.
    /// </summary>
    private resultEvent m_nextCheckEvent;
    private MapRepeatType m_worldMapRepeatType = MapRepeatType.None;


    /// <summary>
    /// Count of slots already filled; it is also the next slot index and the multiplier for the
    /// glow delay.
    /// </summary>
    private int m_rewardCount = 0;

    private void Awake()
    {

        // Creates a hidden slot under the grid for each position and hides the position marker, so
        // only filled slots become visible later.
        for (int i = 0; i < m_equipRendererPositions.Length; i++)
        {
            InventoryEquipSlot item = Instantiate(m_inventoryEquipSlotPrefeb) as InventoryEquipSlot;
            item.transform.parent = UiGrid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.position = m_equipRendererPositions[i].transform.position;
            item.gameObject.SetActive(false);
            m_equipRendererPositions[i].SetActive(false);
            m_rendererList.Add(item);
        }

        // Fades the panel in from 0 to 1 over 0.5 s; when the tween ends it sends the message
        // named in callWhenFinished to eventReceiver.
        TweenAlpha twAlpha = TweenAlpha.Begin(this.gameObject, 0.5f, 1f);
        twAlpha.from = 0f;
        twAlpha.eventReceiver = this.gameObject;

        twAlpha.callWhenFinished = "refreshFunction";

		m_worldmapButtonLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.RegionChoice);
		m_inventoryButtonLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.Bag);
		m_retryButtonLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.RetryPlay);

		// In manual play the buttons stay disabled until the dialog chain or the gauge finish
		// re-enables them. In auto modes CheckResultEvents returns early, so nothing would ever
		// re-enable them; they are therefore left as they are.
		if(Engine.Instance.AutoGameMode == AutoGameMode.None) SetActiveButton(false);

        // Invoke is called by method name, so renaming ShowNewBox would silently stop the call.
        Invoke("ShowNewBox", m_time);
    }

    public void ShowNewBox()
    {
         Engine.Instance.TreasureChestManager.ShowNewBox();
    }
    
    

    /// <summary>
    /// Callers must run this once after Awake; it decides win or loss, the target stage, the reward
    /// text and the auto-play outcome.
    /// </summary>
    public void setData(string _battleResult, int _resultGrade, string _spendTime, string _deathNumber, string _killMonster, Exp _rewardExp, int _rewardGold, bool _revivalEnabled, GachaResult[] defaultRewards, GachaResult gachaDatas, bool _isShowNewStageNotice)
    {
        Engine.Instance.UIContainer.GetChatDialog.canWhisperInCombat = true;

        // A defeat is recognised only by exact equality with the localised lose or dead text, so
        // any other string counts as a win.
        m_isDeadResult = _battleResult == UIStringDatas.GetStringData(UIStringDatas.StringData.ResultLose) ||
                            _battleResult == UIStringDatas.GetStringData(UIStringDatas.StringData.Dead);

        m_winContainer.SetActive(!m_isDeadResult);
        m_loseContainer.SetActive(m_isDeadResult);

        // The research state is updated only while the local flag says the research dialog has not
        // been shown.
        if (!LocalDataContainer.ResearchDialogShowState) ResearchURLLink(!m_isDeadResult);

        m_isCanRevival = _revivalEnabled;

        CreatureScript creatureScript = Engine.Instance.Player;

        // 전투종료시점에 들어왔던 경험치로 갱신
        float oldExp = LevelTable.ExpToRealNumber(new ClassID(creatureScript.ClassID), Engine.Instance.PlayerOldLevel, Engine.Instance.PlayerOldExp);
        // The fractional part of these real-number values is used as the bar fill; the gauge
        // animates from the old value to the new one.
        float nowExp = LevelTable.ExpToRealNumber(new ClassID(creatureScript.ClassID), creatureScript.Stat.Level, creatureScript.Stat.Exp);

        // The label shows the pre-battle progress until OnCompleteProgressAni replaces it with the
        // current progress.
        _expLabel.text = UIUnitConverter.GetLevelProgressTxt(new ClassID(Engine.Instance.Player.ClassID), Engine.Instance.PlayerOldLevel, Engine.Instance.PlayerOldExp);

        // Experience gained across the battle, shown in the reward label.
        long diffExp = LevelTable.DiffExp(new ClassID(Engine.Instance.Player.ClassID), Engine.Instance.Player.Stat.Level, Engine.Instance.Player.Stat.Exp,
                                           Engine.Instance.PlayerOldLevel, Engine.Instance.PlayerOldExp);
        // A level-up is detected only by comparing Level values, not experience.
        if (creatureScript.Stat.Level > Engine.Instance.PlayerOldLevel)
        {
            m_isLevelup = true;
        }


        m_isOpenNewStage = _isShowNewStageNotice;

        // 맥스레벨이면 종료
        if (Engine.Instance.PlayerOldLevel.m_value == FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value ||
            Engine.Instance.PlayerOldLevel.GuardianValue >= FormulaTable.Get(FormulaDataTitle.Max_Class_GuardianLevel).Value)
        {
            // At the level cap the bar is shown full and no animation runs. The chain therefore
            // starts directly at OpenNewStage, skipping the level-up dialog and
            // OnCompleteProgressAni.
            _expGauge.value = 1f;

            m_nextCheckEvent = resultEvent.OpenNewStage;

            CheckResultEvents();
        }
        else
        {
            // Starts the bar at the fractional part; for example, an old value of 12.4 gives a
            // fill of 0.4.
            _expGauge.value = oldExp % 1f;
            // Going from 12.4 to 13.1 would fill the bar once, calling OnEveryFullExpProgress, and
            // end at 0.1. OnCompleteProgressAni then starts the chain.
            _expGauge.PlayProgress(2f, (oldExp), (nowExp), anumationNumberFormatify: "#.#0%", OnEveryStepFinished: OnEveryFullExpProgress, OnAniFinished: OnCompleteProgressAni);
        }

        // On a level-up the old level is shown first; OnEveryFullExpProgress swaps in the new
        // level when the bar fills.
        if (m_isLevelup)
        {
            _levelNameLabel.text = "[FFA800]" + Util.MakeReadableLevel(Engine.Instance.PlayerOldLevel) +
                                    "[-] " + creatureScript.Name;
        }
        else
        {
            _levelNameLabel.text = "[FFA800]" + Util.MakeReadableLevel(Engine.Instance.Player.Stat.Level) +
                                    "[-] " + creatureScript.Name; ;
        }

        Util.DevLog("[FFA800]" + Util.MakeReadableLevel(Engine.Instance.Player.Stat.Level) +
                                    "[-] " + creatureScript.Name);

        _resultGrade++; //체감 문젝발생.. 0으로 시작할경우 별이 하나도 안붙어서 있어보임.. 그러나 체감상 파별이 없어보이기에..
        // After the increment a grade of 0 lights one star and a grade of 2 lights three.
        for (int i = 0; i < _resultGrade; i++)
        {
            m_clearGradeSprites[i].gameObject.SetActive(true);
        }

        if (m_isDeadResult)
        {
            // On defeat two winner icons are greyed, and the stage button switches to moving back
            // a region.
            Color newColor = new Color(0.313f, 0.313f, 0.313f);
            m_winnerIcon0.color = newColor;
            m_winnerIcon1.color = newColor;
            m_nextStageButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PrevRegion);
            m_nextStageDisableButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PrevRegion);
            // The previous Normal-type map becomes the move target.
            MapIdToMove = MapTable.FindPrevMapInfo(Engine.Instance.MapID, CombatType.Normal);

            var fromMapInfo = MapTable.Get(Engine.Instance.MapID);
            var toMapInfo = MapTable.Get(MapIdToMove);

            // 이전 스테이지가 없으면 무조건 비활성화
            m_nextStageDisableButton.gameObject.SetActive(MapIdToMove == MapID.Invalid || fromMapInfo.GetMapDisplayType != toMapInfo.GetMapDisplayType);
            m_nextStageButton.gameObject.SetActive(!m_nextStageDisableButton.gameObject.activeSelf);
        }
        else //이기고 레벨업했을 때
        {
            m_nextStageButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NextRegion);
            m_nextStageDisableButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.NextRegion);

            // The loop keeps the last Normal-type entry. For next ids [boss, normalA, normalB],
            // the target is normalB.
            var nextMapIds = MapTable.GetNextMapIds(Engine.Instance.MapID);
            if (nextMapIds != null)
            {
                for(int i=0; i<nextMapIds.Length; ++i)
                {
                    var mapInfo = MapTable.Get(nextMapIds[i]);

                    if (mapInfo != null && mapInfo.CombatType == CombatType.Normal)
                        MapIdToMove = nextMapIds[i];
                }
            }

            if (MapIdToMove != MapID.Invalid)
            {
                var fromMapInfo = MapTable.Get(Engine.Instance.MapID);
                var toMapInfo = MapTable.Get(MapIdToMove);

                // 다음 스테이지가 없으면 무조건 비활성화
                bool isMapInfo = MapIdToMove != MapID.Invalid && toMapInfo != null;
                bool isSameMapInfoCategory = fromMapInfo.GetMapDisplayType == toMapInfo.GetMapDisplayType;
                // The next button is shown only when the target exists, shares the display type,
                // and its category is within EndIndex for that map level.
                m_nextStageButton.gameObject.SetActive(isMapInfo && isSameMapInfoCategory && toMapInfo.Category <= WorldMapCategorySelector.NowShowType.EndIndex[toMapInfo.Key.MapLevel]);
            }
            else
                m_nextStageButton.gameObject.SetActive(false);

            // Whichever of the two buttons is hidden, the other one is shown.
            m_nextStageDisableButton.gameObject.SetActive(!m_nextStageButton.gameObject.activeSelf);
        }

        // The bonus text shows the percentage plus 100, so an IncExpPercent of 20 displays as 120.
        // It is used only when something was gained.
        if (creatureScript.Stat.IncExpPercent.Int > 0 && diffExp > 0)
            _rewardEXPValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ResultRewardExpExtra, Util.GetCurrencyFormat(diffExp, false), creatureScript.Stat.IncExpPercent.Int + 100);
        else
            _rewardEXPValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ResultRewardExp, Util.GetCurrencyFormat(diffExp, false));

        // "##,##0" formats 0 as "0" and 12345 as "12,345"; the gold bonus follows the same rule as
        // experience.
        if (creatureScript.Stat.IncGoldPercent.Int > 0 && _rewardGold > 0)
            _rewardGoldValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ResultRewardGoldExtra, _rewardGold.ToString("##,##0"), creatureScript.Stat.IncGoldPercent.Int + 100);
        else
            _rewardGoldValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ResultRewardGold, _rewardGold.ToString("##,##0"));

        _spendTimeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SpendTime);
        _rewardEXPLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GetEXP);
        _rewardGoldLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GetGold);
        _rewardSpendTime.text = _spendTime;

        // Default rewards fill slots first, then the gacha reward. Both calls share m_rewardCount,
        // so extra entries are dropped once the slots run out.
        SetReward(defaultRewards);
        SetReward(UIUnitConverter.ItemInfoToGachaRendererData(gachaDatas));

        IEngine engine = Engine.Instance;

        // Dying during repeat play ends the auto mode and tells the player why.
        if (m_isDeadResult && engine.AutoGameMode == AutoGameMode.RepeatCurrentLevel)
        {
            engine.AutoGameMode = AutoGameMode.None;
            engine.UIContainer.AutoPlayProgressDialogDestroy();

            engine.UIContainer.CreateNoticeDialog(NoticeDialog.DefaultDialog
                                                , UIStringDatas.GetStringData(UIStringDatas.StringData.Notice)
                                                , UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm)
                                                , UIStringDatas.GetStringData(UIStringDatas.StringData.LinkAutoPlayFailed), null);
        }

        // Repeat play that is still running stops, with a vibration and a 3-second notice, when
        // tickets or free bag space are insufficient.
        if (engine.AutoGameMode == AutoGameMode.RepeatCurrentLevel && CheckAutoPlayPossible() == false)
        {
            engine.Vibrate();
            engine.AutoGameMode = AutoGameMode.None;
            engine.UIContainer.AutoPlayProgressDialogDestroy();

            engine.UIContainer.CreateNoticeDialog(NoticeDialog.DefaultDialog
                                                , UIStringDatas.GetStringData(UIStringDatas.StringData.Notice)
                                                , UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm)
                                                , UIStringDatas.GetStringData(UIStringDatas.StringData.ContinuousBattleFinished)
                                                , lifeTime: 3f);
        }

        if (m_isDeadResult)
            UIVoiceManager.Instance.PlayVoice(PlayVoicePoint.NORMAL_LOSE);

        if(LocalDataContainer.IsVillageState)
        {
            // The exit button's label and sprite follow whether the player came from the village
            // or a camp.
            m_exitButtonLabel.text = UIStringDatas.GetString(UIStringDatas.StringData.TownBtnLabel);
            m_exitButton.normalSprite = "VillageIcon";
        }
        else
        {
            m_exitButtonLabel.text = UIStringDatas.GetString(UIStringDatas.StringData.Camp);
            m_exitButton.normalSprite = "town_camp";
        }

        // Started last, so it sees the auto mode after the checks above may have cleared it.
        StartCoroutine(CheckAutoGame());
    }

    /// <summary>
    /// Free space is total capacity minus items in the bag. With capacity 100, 95 items and 10
    /// needed, there are 5 free slots, so auto play is refused.
    /// </summary>
    private bool CheckAutoPlayPossible()
    {
        var mapInfo = MapTable.Get(Engine.Instance.MapID);
        bool hasTicket = Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE) >= mapInfo.SpendTicket;
        int necessaryForInvenCount = FormulaTable.Get(FormulaDataTitle.NormalModeNeedInventoryCount).Value;
        int nowCount = Engine.Instance.InventoryManager.TotalInventoryCount - Engine.Instance.InventoryManager.ItemCountInBag;
        bool isEnoughInventory = nowCount >= necessaryForInvenCount;

        return isEnoughInventory && hasTicket;
    }

    /// <summary>
    /// Waits 3 s in total, then reads the auto mode at that moment; a mode cleared in setData does
    /// nothing. Repeat goes through the mission update, while next-level calls GoNextStage
    /// directly, and only if the button is enabled.
    /// </summary>
    private System.Collections.IEnumerator CheckAutoGame()
    {
        yield return new WaitForSeconds(1f);

        // 3초 대기
        yield return new WaitForSeconds(2f);

        switch (Engine.Instance.AutoGameMode)
        {
            case AutoGameMode.RepeatCurrentLevel:
                m_worldMapRepeatType = MapRepeatType.Retry;
                MissionUpdate();
                break;

            case AutoGameMode.ProcessNextLevel:
                if(m_nextStageButton.isEnabled) GoNextStage();
                break;
        }
    }

    /// <summary>
    /// 100프로 경험치 차면 호출되는 것...
    /// </summary>
    private void OnEveryFullExpProgress()
    {
        // Runs each time the bar completes a full fill; with several levels gained it repeats but
        // sets the same effect and label.
        if (m_isLevelup == true)
        {
            // 경험치바 100% 채웠을 때 레벨업 이펙트 띄움.
            m_levelUpObject.SetActive(true);
            _levelNameLabel.text = "[FFA800]" + Util.MakeReadableLevel(Engine.Instance.Player.Stat.Level) +
                                    "[-] " + Engine.Instance.Player.Name;
        }
    }

    /// <summary>
    /// Each Create method either opens a dialog whose callback re-enters here, or calls back here
    /// at once. Fail does not advance the step, so the chain ends there. Auto modes skip the chain
    /// so no dialog interrupts repeat play.
    /// </summary>
    private void CheckResultEvents()
    {
        if (Engine.Instance.AutoGameMode != AutoGameMode.None) return;

        switch (m_nextCheckEvent)
        {
            case resultEvent.LevelUp:
                m_nextCheckEvent = resultEvent.OpenNewStage;
                CreateNewLevelDialog();
                break;

            case resultEvent.OpenNewStage:
                m_nextCheckEvent = resultEvent.Tutorial;
                CreateNewStageDialog();
                break;

            case resultEvent.Fail:
                CreateFailDialog();
                break;

            case resultEvent.Tutorial:
                CheckTutorial();
                break;
        }
    }

    private void ResearchURLLink(bool isWin)
    {
        // Once Done, the state is never changed here; before that it changes only after a specific
        // map is cleared, recording whether this fight was won.
        if (Engine.ResearchLinkDialogState == ResearchNoticeState.Done)
            return;

        if (Engine.Instance.IsClearedMap(new MapID(4100)))
        {
            Engine.ResearchLinkDialogState = isWin ? ResearchNoticeState.ShowAndWin : ResearchNoticeState.LoseAndDontShow;
        }
    }

    private void SetActiveButton(bool val)
    {
        m_exitButton.isEnabled = val;
        m_retryButton.isEnabled = val && m_isCanRevival;
        m_worldMapButton.isEnabled = val;
        m_inventoryButton.isEnabled = val;

        if(m_questBar != null)
            m_questBar.isEnableRewardButtons = val;

        if (m_nextStageButton.gameObject.activeSelf)
            m_nextStageButton.isEnabled = val;
    }

    private void CreateNewLevelDialog()
    {
        // Buffs are cleared before the level-up notice opens; when no level-up happened the chain
        // simply moves on.
        int level = Engine.Instance.Player.Stat.Level.RawValue;
        if (m_isLevelup == true)
        {
            Engine.Instance.Player.BuffManager.Clear(false);
            Engine.Instance.UIContainer.CreateLevelupNoticeDialog(level, CheckResultEvents, false);
        }
        else
        {
            CheckResultEvents();
        }
    }    

    private void CreateNewStageDialog()
    {
        int nowLevel = WorldMapCategorySelector.NowShowType.MapInfoKey.MapLevel;
        // The notice opens only when a new stage was unlocked and the clear index for the current
        // map level is not past the current category. Its category is converted to the display
        // number first.
        if (m_isOpenNewStage && WorldMapCategorySelector.NowShowType.ClearIndex[nowLevel] <= WorldMapCategorySelector.NowShowType.MapInfoKey.Category)
        {
            int category = WorldMapCategorySelector.CategoryToDisplayInt(WorldMapCategorySelector.NowShowType.ClearIndex[nowLevel]);
            Engine.Instance.UIContainer.CreateNewStageDialog(category, CheckResultEvents);
        }
        else
        {
            CheckResultEvents();
        }
    }

    private void CreateFailDialog()
    {
        // The fail dialog needs a defeat plus either the tutorial index -3 or a specific cleared
        // map. It passes no chain callback, so the chain stops here.
        bool isAfterOpenNewWorld = Engine.Instance.TutorialGuideManager.TutorialIndex == -3;

        if (!isAfterOpenNewWorld)
            isAfterOpenNewWorld = Engine.Instance.IsClearedMap(new MapID(1080));

        if (m_isDeadResult && isAfterOpenNewWorld)
        {
            Engine.Instance.UIContainer.CreateFailDialog(OnOpenInventory, OnExit);
        }        
    }

    private void CheckTutorial()
    {
        // Buttons are enabled before any tutorial check. If the tutorial handles the stage end,
        // the chain stops; otherwise it continues to Fail.
        SetActiveButton(true);

        if (Engine.Instance.TutorialGuideManager.PlayStageEnd())
            return;

        m_nextCheckEvent = resultEvent.Fail;

        CheckResultEvents();
    }

    private void OnCompleteProgressAni()
    {
        // Restarts the gauge glow tween and fades the glow out.
        _expGuageEff.GetComponent<UITweener>().ResetToBeginning();
        TweenAlpha.Begin(_expGuageEff.gameObject, 0.5f, 0f); //이펙트...재생

        var stat = Engine.Instance.Player.Stat;
        _expLabel.text = UIUnitConverter.GetLevelProgressTxt(new ClassID(Engine.Instance.Player.ClassID), stat.Level, stat.Exp);

        // When there is nothing to announce, the chain jumps straight to the tutorial step and the
        // buttons are enabled now.
        if (!m_isLevelup && !m_isOpenNewStage && !m_isDeadResult)
        {
            m_nextCheckEvent = resultEvent.Tutorial;
            SetActiveButton(true);
        }

        CheckResultEvents();
    }

    /// <summary>
    /// Entries beyond the number of slot positions are skipped; null input adds nothing.
    /// </summary>
    private void SetReward(GachaResult[] data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            if (i >= m_equipRendererPositions.Length)
            {
                continue;
            }

            SetReward(UIUnitConverter.ItemInfoToGachaRendererData(data[i]));
        }
    }

    private void SetReward(GachaData data)
    {
        // Empty and gold results take no slot, since gold is already shown in its label.
        if (data.gachaType == GachaType.None || data.gachaType == GachaType.Gold)
        {
            return;
        }

        // Rewards beyond the number of slots are dropped.
        if (m_rewardCount >= m_rendererList.Count)
        {
            return;
        }

        m_rendererList[m_rewardCount].SetData(data, UIStringDatas.StringData.EOF, null);
        // The glow is staggered by 0.3 s per slot: slot 0 glows at once and slot 2 after 0.6 s.
        StartCoroutine(AttachGlow(m_rewardCount * 0.3f, m_rewardCount));

        m_rendererList[m_rewardCount].gameObject.SetActive(true);
        m_rendererList[m_rewardCount].transform.position = m_equipRendererPositions[m_rewardCount].transform.position;
        m_rewardCount++;
    }

    /// <summary>
    /// The index is re-checked after the delay before the effect is added as a child of the slot.
    /// </summary>
    System.Collections.IEnumerator AttachGlow(float delaySec_, int index)
    {
        yield return new WaitForSeconds(delaySec_);
        if (m_rendererList != null && index < m_rendererList.Count)
            NGUITools.AddChild(m_rendererList[index].gameObject, m_equipRendererEffectPrefab);
    }

    /// <summary>
    /// Fades out over 0.5 s, then the finish message Dispose destroys the panel.
    /// </summary>
    public void fadeOutEffect()
    {
         TweenAlpha twAlpha = TweenAlpha.Begin(this.gameObject, 0.5f, 0f);
         twAlpha.method = UITweener.Method.EaseIn;
         twAlpha.eventReceiver = this.gameObject;
         twAlpha.callWhenFinished = "Dispose";
    }
    
    void Dispose()
    {
        Destroy(this.gameObject);
    }
    
    public void OnButtonClick(GameObject target)
    {
        // Retry and next-stage only record the intended move; the move happens after the mission
        // update reply arrives.
        if (target == m_retryButton.gameObject) //다시하기
        {
            m_worldMapRepeatType = MapRepeatType.Retry;            
            MissionUpdate();
        }
        else if (target == m_worldMapButton.gameObject) //맵이동
        {
            GoWorldMap();
        }
        else if (target == m_nextStageButton.gameObject) //다음으로 (다음 스테이지로 넘어감)
        {
            m_worldMapRepeatType = MapRepeatType.NextStage;
            MissionUpdate();
        }
        else if (target == m_exitButton.gameObject) //벗어나기 (빌리지로)
        {
            // The exit callback runs before the fade starts, and then the panel destroys itself.
            if(OnExit != null)  OnExit();
            fadeOutEffect();
        }
        else if (target == m_inventoryButton.gameObject)
        {
            OnOpenInventory();
        }
    }
    private void OnOpenInventory()
    {
        // Does nothing when the combat HUD has no inventory handler assigned.
        if (Engine.Instance.UIContainer.CombatHUDScene.OnOpenInventory != null)
            Engine.Instance.UIContainer.CombatHUDScene.OnOpenInventory(null);
    }

    private void MissionUpdate()
    {
        // Sends an empty update request; the confirm packet is delivered to MissionUpdateRecieve
        // through a coroutine on this component.
        MissionStatusUpdateRequestPacket req = new MissionStatusUpdateRequestPacket();
        PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket> boomerang
            = new PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket>(req);
        StartCoroutine(boomerang.Go(this, MissionUpdateRecieve));
    }
    private void MissionUpdateRecieve(MissionStatusUpdateConfirmPacket packet)
    {
        MissionSyncData[] updateList = packet.UpdatedMissions;
        // Merges the updated missions, then performs the stored move. Resetting the type to None
        // keeps a later reply from repeating the move.
        Engine.Instance.MissionManager.AppendOrRefreshSyncData(updateList);

        if (m_worldMapRepeatType == MapRepeatType.Retry)
        {
            RetryMap();
        }
        else if (m_worldMapRepeatType == MapRepeatType.NextStage)
        {
            GoNextStage();
        }
        m_worldMapRepeatType = MapRepeatType.None;
    }

    protected void RetryMap()
    {
        // Retrying selects the current map again through the same action used for world selection.
        var action = Engine.Instance.ContentsLogicManager.Get<SelectWorldAction>();
        action.OnSelect(Engine.Instance.MapID);
    }

    protected void GoWorldMap()
    {
        MapTable.MapInfo mapInfo = MapTable.Get(Engine.Instance.MapID);
        // If the current map is last in its category, the next category opens, capped at EndIndex.
        // For category 3 with EndIndex 4 this gives 4; with EndIndex 3 it stays 3.
        int category = MapTable.IsLastMapInCategory(mapInfo.ID, mapInfo.Key) ?
                            Mathf.Min(mapInfo.Category + 1, WorldMapCategorySelector.NowShowType.EndIndex[mapInfo.Key.MapLevel]) :
                            Mathf.Min(mapInfo.Category, WorldMapCategorySelector.NowShowType.EndIndex[mapInfo.Key.MapLevel]);

        WorldMapCategorySelector.SetMapDisplayData(mapInfo.GetMapDisplayType, category, mapInfo.Key.MapLevel, false);
        WorldMapCategorySelector.NowShowType.MapInfoKey.Category = category;

        if (Engine.Instance.UIContainer.CombatHUDScene.OnOpenWorldMap != null)
            Engine.Instance.UIContainer.CombatHUDScene.OnOpenWorldMap(false);
    }

    /// <summary>
    /// Uses the MapIdToMove set in setData. It returns without moving when the relevant category
    /// exceeds EndIndex: for Type1 the selector's category is checked, otherwise the map's own
    /// category.
    /// </summary>
    protected void GoNextStage()
    {
        MapTable.MapInfo mapInfo = MapTable.Get(Engine.Instance.MapID);

        if (mapInfo.GetMapDisplayType == GameTextData.MapDisplayType.Type1)
        {
            if (WorldMapCategorySelector.NowShowType.MapInfoKey.Category > WorldMapCategorySelector.NowShowType.EndIndex[mapInfo.Key.MapLevel]) return;
        }
        else
        {
            if (mapInfo.Category > WorldMapCategorySelector.NowShowType.EndIndex[mapInfo.Key.MapLevel]) return;
        }

		var action = Engine.Instance.ContentsLogicManager.Get<SelectWorldAction>();
		action.OnSelect(MapIdToMove);
    }

    private void CloseDialog()
    {
    }

    /// <summary>
    /// Editor context-menu action that replays three stars and a sample gauge run from 1.2 to 2.2,
    /// starting at a fill of 0.2.
    /// </summary>
    [ContextMenu("씬플레이")]
    private void ScenePlayTest()
    {
        for (int i = 0; i < 3; i++)
        {
            m_clearGradeSprites[i].GetComponent<UITweener>().ResetToBeginning();
            m_clearGradeSprites[i].GetComponent<UITweener>().PlayForward();
            m_clearGradeSprites[i].gameObject.SetActive(true);
        }

        _expGauge.value = 0.20000005f;
        _expGauge.PlayProgress(1f, 1.2f, 2.2f, OnAniFinished: OnCompleteProgressAni);
        
    }

    private long SetLevelUpExp(long oldMaxExp, long oldExp, long addExp, long lvUpExp = 0)
    {
        // For example, 1000 - 800 + 300 + 0 gives 500.
        return oldMaxExp - oldExp + addExp + lvUpExp;
    }
}
