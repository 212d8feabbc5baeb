/*
 * Builds the challenge-mode menu. On Awake it creates the top goods bar, sets the background and
 * copies the engine's map clear records. On Start it binds each mode renderer to its index, title
 * and reward badge, applies lock states and asks the game server for elite raid info. Lock
 * decisions come from RequireMapClearChecker, which reads the records copied in Awake, so Unity's
 * Awake-before-Start order matters. Clicks are routed by index to SelectDungeonAction behind a
 * half-second debounce. The coop entry instead opens a room ID prompt, which checks decoding,
 * tickets and prerequisite clears before loading a combat level.
 */
using Assets.Script.Engine;
using Script.UIScripts;
using ServerLibrary.Packets;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ChallengeDialog : DialogComponent
{
    public UITextureLoaderFromAssetBundle m_backgroundTexture;
    /// <summary>
    /// Indexed by (int)ChallengeType, and Start reads m_modeTitle[i] for every entry, so this array
    /// must not hold more entries than m_modeTitle (ten).
    /// </summary>
    public ChallengeModeRenderer[] m_challengeModeRenderers;
    public TopGoodsBar m_topGoodsBarPrefeb;

    readonly string[] m_textureURLs = new string[]
    {
        "challenge_00",
        "challenge_01",
        "challenge_02",
        "challenge_03",
        "challenge_04",
        "challenge_05",
        "challenge_06",
        "challenge_07",
        "challenge_08"
    };
    readonly string[] m_modeTitle = new string[]
    {
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn1),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn2),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn3),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn4),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn5),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn6),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn7),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn8),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn9),
        UIStringDatas.GetStringData(UIStringDatas.StringData.PositonChallengeBtn10)
    };
    readonly string m_backgroundTextureName = "challenge_back";

    /// <summary>
    /// Set by the owner. CreateShopDialog forwards the top bar's shop index here and does nothing
    /// while it is null.
    /// </summary>
    public Action<int> ShowShopDialog;
    TopGoodsBar m_topGoodsBar;
    SelectDungeonAction m_selectDungeon;
    /// <summary>
    /// ClickEvent clears this and onButtonsEnableTrue sets it again 0.5 seconds later; clicks in
    /// between are dropped.
    /// </summary>
    bool isButtonEnable = true;

    /// <summary>
    /// A snapshot of the engine's MapClearInfos taken in Awake. Clears recorded later are not seen
    /// by RequireMapClearChecker for this instance.
    /// </summary>
    List<MapClearInfo> m_clearInfos = new List<MapClearInfo>();

    protected override void Awake()
    {
        base.Awake();

        if (m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate<TopGoodsBar>(m_topGoodsBarPrefeb);
            // Assigning a parent keeps the world transform, so the local scale is reset to one
            // afterwards to match the dialog's space.
            m_topGoodsBar.transform.parent = transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            // The close callback fades this dialog out, and the shop callback is routed through
            // CreateShopDialog.
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.Challenge), OnCloseEvent, CreateShopDialog, null, TopGoodsBarType.NormalType);
        }

        m_backgroundTexture.SetTextureName(m_backgroundTextureName);

        // Cleared first so the list holds only the engine's current records, with no duplicates
        // from earlier entries.
        m_clearInfos.Clear();

        m_clearInfos.AddRange(Assets.Script.Engine.Engine.Instance.MapClearInfos);

        
    }

    protected override void Start()
    {
        base.Start();

        // ClickEvent depends on this. The renderers' click handlers are attached only after it is
        // set.
        m_selectDungeon = Assets.Script.Engine.Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();

        for (int i = 0; i < m_challengeModeRenderers.Length; i++)
        {
            // The renderer stores i and hands it back through OnClick, so a renderer's position
            // must equal its ChallengeType value.
            m_challengeModeRenderers[i].SetData(i, string.Empty, m_modeTitle[i], IsNewMark(i));
            m_challengeModeRenderers[i].OnClick += ClickEvent;
        }

        // Runs after SetData so the lock visuals override the defaults. It relies on m_clearInfos
        // having been filled in Awake.
        RequireLevelCheck();

        // The reply only updates ChallengeModeDataManager.EliteRaidInfoData, which HasTicket later
        // reads for elite raid tickets.
        RequestEliteRaidInfo();

    }

    /// <summary>
    /// Locks each mode using the first map of its combat type's table, so every MapTable.Get result
    /// here must have at least one entry.
    /// </summary>
    void RequireLevelCheck()
    {
        MapTable.MapInfo[] pvpInfos = MapTable.Get(CombatType.PvPLeague);
        MapTable.MapInfo[] raidInfos = MapTable.Get(CombatType.EliteRaid);
        MapTable.MapInfo[] defenceInfos = MapTable.Get(CombatType.Defence);
        MapTable.MapInfo[] weekInfo = MapTable.Get(CombatType.WeekdayDungeon);
        MapTable.MapInfo[] freeForAllInfo = MapTable.Get(CombatType.FreeForAll);
        MapTable.MapInfo[] explorationInfo = MapTable.Get(CombatType.Exploration);
        MapTable.MapInfo[] proofTowerInfo = MapTable.Get(CombatType.ProofTower);

        // A null result means the prerequisite map is cleared, and MapClearLimitLock treats null
        // as unlocked.
        m_challengeModeRenderers[(int)ChallengeType.Abyss].MapClearLimitLock(RequireMapClearChecker(defenceInfos[0]));
        m_challengeModeRenderers[(int)ChallengeType.PVPLeague].MapClearLimitLock(RequireMapClearChecker(pvpInfos[0]));
        m_challengeModeRenderers[(int)ChallengeType.FreeForAll].MapClearLimitLock(RequireMapClearChecker(freeForAllInfo[0]));
        m_challengeModeRenderers[(int)ChallengeType.WeekDayDungeon].MapClearLimitLock(RequireMapClearChecker(weekInfo[0]));

        // A formula value of 0 shows Exploration with the update lock; any other value applies the
        // usual map clear lock.
        if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Challenge_ExplorationButton).Value == 0)
        {
            m_challengeModeRenderers[(int)ChallengeType.Exploration].DisableLock();
        }
        else
        {
            m_challengeModeRenderers[(int)ChallengeType.Exploration].MapClearLimitLock(RequireMapClearChecker(explorationInfo[0]));
        }

        m_challengeModeRenderers[(int)ChallengeType.EliteDungeon].MapClearLimitLock(RequireMapClearChecker(raidInfos[0]));

        // The coop entry opens if any one of the elite raid, defence or exploration prerequisites
        // is cleared; a cleared defence prerequisite alone is enough.
        bool isUnlocked = RequireMapClearChecker(raidInfos[0]) == null || RequireMapClearChecker(defenceInfos[0]) == null || RequireMapClearChecker(explorationInfo[0]) == null;

        // LevelLimitLock(1) unlocks for any player of level 1 or higher. Otherwise the entry gets
        // the update-lock look.
        if (isUnlocked)
            m_challengeModeRenderers[(int)ChallengeType.CoopEliteDungeon].LevelLimitLock(1);
        else
            m_challengeModeRenderers[(int)ChallengeType.CoopEliteDungeon].DisableLock();

        if(LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Challenge_ProofTowerButton).Value == 0)
        {
            m_challengeModeRenderers[(int)ChallengeType.ProofTower].DisableLock();
        }
        else
        {
            m_challengeModeRenderers[(int)ChallengeType.ProofTower].MapClearLimitLock(RequireMapClearChecker(proofTowerInfo[0]));
        }
    }

    /// <summary>
    /// Returns the map itself when no clear record exists for its PreviousMap, and null when one
    /// does.
    /// </summary>
    MapTable.MapInfo RequireMapClearChecker(MapTable.MapInfo info)
    {
        // Matches by MapID equality between the stored ID and one built from PreviousMap.
        MapClearInfo foundInfo = m_clearInfos.Find( x => x.MapID == new MapID(info.PreviousMap));

        if(foundInfo == null)
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// Returns the smallest RequireLevel, skipping negative values. For levels {-1, 30, 12} the
    /// result is 12. It returns Int32.MaxValue when the array is empty or every entry is negative.
    /// </summary>
    int RequireLevelChecker(MapTable.MapInfo[] infos)
    {
        int min = Int32.MaxValue;

        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].RequireLevel < 0)
            {
                continue;
            }

            if (infos[i].RequireLevel < min)
            {
                min = infos[i].RequireLevel;
            }
        }

        return min;
    }

    public void OnCloseEvent()
    {
        fadeOutEffect();
    }

    #region OnClickEvnet

    /// <summary>
    /// The debounce starts before the switch, so even a case that does nothing blocks taps for half
    /// a second.
    /// </summary>
    void ClickEvent(int index)
    {
        if (!isButtonEnable)
            return;
        isButtonEnable = false;
        StartCoroutine(onButtonsEnableTrue());

        // Any index without a case falls through to default and has no effect.
        ChallengeType type = (ChallengeType)index;

        switch (type)
        {
            case ChallengeType.Abyss:
                m_selectDungeon.OnAbyss();
                break;
            case ChallengeType.PVPLeague:
                m_selectDungeon.OnPvpLeage();
                break;
            case ChallengeType.FreeForAll:
                m_selectDungeon.OnFreeForAll();
                break;
            case ChallengeType.WeekDayDungeon:
                m_selectDungeon.OnWeekDayDungeonChoice((int)SelectWeekDayDungeonType.First);
                break;
            case ChallengeType.Exploration:
                // Checked again because the renderer still forwards clicks while DisableLock is
                // showing.
                if(LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Challenge_ExplorationButton).Value != 0)
                {
                    m_selectDungeon.OnExplorationChoice();
                }
                
                break;
            case ChallengeType.EliteDungeon:
                m_selectDungeon.OnEliteRaid();
                break;
            case ChallengeType.CoopEliteDungeon:
                NormalInputDialog _dialog = Engine.Instance.UIContainer.CreateNormalInputDialog(UIStringTable.Get(UIStringDatas.StringData.InputRoomIDTitle), UIStringTable.Get(UIStringDatas.StringData.InputRoomIDMain), string.Empty, UIStringTable.Get(UIStringDatas.StringData.InputRoomIDHint), 8, UIStringTable.Get(UIStringDatas.StringData.RoomEnter), PurchaseType.None);
                _dialog.input.keyboardType = UIInput.KeyboardType.NumberPad;
                _dialog.OnSubmit += onRoomIDSubmit;
                break;
            case ChallengeType.ProofTower:
                if(LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Challenge_ProofTowerButton).Value != 0)
                {
                    m_selectDungeon.OnProofTower(-1);
                }
                
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// WaitForSeconds counts scaled game time.
    /// </summary>
    IEnumerator onButtonsEnableTrue()
    {
        yield return new WaitForSeconds(0.5f);
        isButtonEnable = true;
    }

    /// <summary>
    /// The checks run in order: decoding, then tickets, then prerequisite clearance. The first
    /// failure shows an alert and stops. On success the combat level loads with no ticket type and
    /// the decoded map level.
    /// </summary>
    void onRoomIDSubmit(DialogComponent _dialog, string roomIDString)
    {
        MapTable.MapInfo mapInfo;
        int mapLevel;
        CombatType combatType;
        RoomIDUtil.GetRoomInfoFromRoomID(roomIDString, out combatType, out mapInfo, out mapLevel);

        // Any of the three out values at its sentinel means the ID could not be decoded.
        if(combatType == CombatType.Invalid || mapInfo == null || mapLevel == -1)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(NoticeType.Alert, UIStringTable.Get(UIStringDatas.StringData.Notice), UIStringTable.Get(UIStringDatas.StringData.Confirm), UIStringTable.Get(UIStringDatas.StringData.RoomIDInvalid), null, -1f, string.Empty, true, false, false);
            return;
        }

        if ( !HasTicket(combatType, mapInfo) )
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(NoticeType.Alert, UIStringTable.Get(UIStringDatas.StringData.Notice), UIStringTable.Get(UIStringDatas.StringData.Confirm), UIStringTable.Get(UIStringDatas.StringData.NotEnoughChallangeModeTicket), null, -1f, string.Empty, true, false, false);
            return;
        }

        if (!IsOpened(combatType, mapInfo))
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(NoticeType.Alert, UIStringTable.Get(UIStringDatas.StringData.Notice), UIStringTable.Get(UIStringDatas.StringData.Confirm), UIStringTable.Get(UIStringDatas.StringData.RoomIDStageLocked), null, -1f, string.Empty, true, false, false);
            return;
        }

        Assets.Script.Engine.Engine.Instance.LoadCombatLevel(mapInfo.ID, CombatTicketType.None, true, mapLevel);
    }

    /// <summary>
    /// Elite raid uses the count cached by RequestEliteRaidInfo, and defence needs at least one
    /// ticket. Exploration needs at least SpendTicket PVE tickets, so SpendTicket 3 with 2 tickets
    /// fails. Every other combat type returns false.
    /// </summary>
    bool HasTicket(CombatType combatType, MapTable.MapInfo mapInfo)
    {
        switch (combatType)
        {
            case CombatType.EliteRaid:
                return Assets.Script.Engine.Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.TicketCount > 0;
            case CombatType.Defence:
                return Assets.Script.Engine.Engine.Instance.TicketManager.GetTicketCount(TicketType.DEFENCE) > 0;
            case CombatType.Exploration:
                return Assets.Script.Engine.Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE) >= mapInfo.SpendTicket;

            default:
                return false;
        }
    }

    void RequestEliteRaidInfo()
    {
        CoopEliteBattleInfoRequestPacket _packet = new CoopEliteBattleInfoRequestPacket();

        PacketBoomerangForGameServer<CoopEliteBattleInfoRequestPacket, CoopEliteBattleInfoConfirmPacket> packetBoomerang = new PacketBoomerangForGameServer<CoopEliteBattleInfoRequestPacket, CoopEliteBattleInfoConfirmPacket>(_packet);
        StaticMonoBehaviour enumerator = StaticMonoBehaviour.Instance;
        // The coroutine runs on the shared StaticMonoBehaviour rather than this dialog, so the
        // reply is still stored if this dialog is destroyed first.
        enumerator.StartCoroutine(packetBoomerang.Go(enumerator, packet =>
        {
            Assets.Script.Engine.Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData = packet;
        }));
    }

    /// <summary>
    /// Only these three types can open. The clear is checked through the engine, not the snapshot
    /// taken in Awake.
    /// </summary>
    bool IsOpened(CombatType combatType, MapTable.MapInfo mapInfo)
    {
        switch (combatType)
        {
            case CombatType.EliteRaid:
            case CombatType.Exploration:
            case CombatType.Defence:
                return Assets.Script.Engine.Engine.Instance.IsClearedMap(new MapID(mapInfo.PreviousMap));
            default:
                return false;
        }
    }

    public void CreateShopDialog(int index)
    {
        if (ShowShopDialog != null)
        {
            ShowShopDialog(index);
        }
    }

    /// <summary>
    /// Public so the badges can be refreshed after Start without binding the renderers again.
    /// </summary>
    public void CheckNewMark()
    {
        for (int i = 0; i < m_challengeModeRenderers.Length; i++)
        {
            m_challengeModeRenderers[i].SetNewMark(IsNewMark(i));
        }
    }

    /// <summary>
    /// Only FreeForAll and PVPLeague can show a badge, based on their cached IsReward flags.
    /// </summary>
    bool IsNewMark(int val)
    {
        switch ((ChallengeType)val)
        {
            case ChallengeType.FreeForAll:
                return Assets.Script.Engine.Engine.Instance.ChallengeModeDataManager.FreeForAllInfoConfirmPacketInfo.IsReward;
            case ChallengeType.PVPLeague:
                return Assets.Script.Engine.Engine.Instance.ChallengeModeDataManager.AsyncPVPLeagueInfo.IsReward;
        }
        return false;
    }
}
