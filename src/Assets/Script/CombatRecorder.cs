/*
 * Records one battle's tallies and rewards, and times the fight. CombatRecorder.OnDead is the
 * entry point for each creature death. For monster types it updates kill counts, records the next
 * preloaded boss, semi-boss or toad reward, and adds gold and exp to running totals and to
 * "baskets". EndGoldTipCounting and AdjustmentExpTip turn a basket into a percentage bonus and
 * then empty it. Totals are read through GetTotalWinGold and AccumulatedExp, which add player-stat
 * bonuses at read time. CombatTimer counts up or down in whole seconds from wall-clock ticks added
 * in each Process call, pauses on halt or pause, and fires time-based sockets once each.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Cripto;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;
using Gold = ServerLibrary.Packets.Gold;

namespace Assets.Script
{
    /// <summary>
    /// The boss and semi-boss reward indices pick which preloaded reward goes with each kill.
    /// BossRewardItems and SemiBossRewardItems must therefore be assigned before kills are
    /// recorded, or those kills record nothing.
    /// </summary>
    public class CombatRecorder
    {
        /// <summary>
        /// IsOverMaxGroggCreatureCount compares GroggyCreatureCount against this limit.
        /// </summary>
        public const int MaxGroggyCreatureCount = 5;
        /// <summary>
        /// Holds the raw running total that m_totalWinGold wraps. Every gold addition goes through
        /// that property, which builds a Gold and writes its m_value back.
        /// </summary>
        FLSecureLong _totalWinGold;
        /// <summary>
        /// Gold from kills since the last StartGoldTipCounting or EndGoldTipCounting. Box and
        /// appended rewards never enter it, so tips are based on kill gold only.
        /// </summary>
        Gold m_goldBasket;
        FLSecureLong _accumulatedExp;
        /// <summary>
        /// Exp from kills since the last AdjustmentExpTip, used as the base for that method's
        /// percentage bonus.
        /// </summary>
        Exp m_expBasket;
        private float m_comboPoint;
        /// <summary>
        /// Maps a creature ClassID to how many were killed. For example, two kills of class 7 leave
        /// the entry 7 → 2.
        /// </summary>
        readonly Dictionary<int, int> m_catchMonsterCounts = new Dictionary<int, int>();
        private BattleResult m_battleResult;
        public List<ExplorationRewardItem> m_explorationRewardItems;
        /// <summary>
        /// Fraction of the golden toad's HP still left. The default of 1 means no damage, which
        /// yields no partial toad gold in GetGoldenToadLeftHpGold.
        /// </summary>
        private float m_goldenToadLeftHpRate = 1f;

        /// <summary>
        /// Only consulted outside Normal combat, because IsGoldDrop ORs it with the combat-type
        /// check.
        /// </summary>
        bool m_isGoldDrop;

        /// <summary>
        /// An unknown map gets a default WinGoldQuantity. GoldenToad is left at its default here,
        /// so toad drops are not recorded unless it is set later.
        /// </summary>
        public CombatRecorder(MapID mapID)
        {
            // Empty arrays let ShowGotItem's length checks simply return when no rewards were
            // assigned, instead of dereferencing null.
            BossRewardItems = new GachaResult[0]; SemiBossRewardItems = new GachaResult[0];
            MapTable.MapInfo mapInfo = MapTable.Get(mapID);
            if (mapInfo == null)
                WinGoldQuantity = new WinGoldQuantity();
            else
                WinGoldQuantity = new WinGoldQuantity(mapInfo.MonsterGold, mapInfo.SemiGold, mapInfo.BossGold, mapInfo.ToadGold, mapInfo.BoxGold);
            m_explorationRewardItems = new List<ExplorationRewardItem>();
            OnDeadCallback = null;
        }

        /// <summary>
        /// Turns on GoldenToad, so GoldenToadDropInfo should be assigned before a golden toad death
        /// reaches ShowGotItem.
        /// </summary>
        public CombatRecorder()
        {
            BossRewardItems = new GachaResult[0]; SemiBossRewardItems = new GachaResult[0];
            WinGoldQuantity = new WinGoldQuantity();
            GoldenToad = true;
            m_explorationRewardItems = new List<ExplorationRewardItem>();
            OnDeadCallback = null;
        }

        /// <summary>
        /// Each monster kill moves one count from Remain to Catch, so the total stays fixed. With
        /// Remain 10, three kills give Catch 3 and Remain 7, still 10.
        /// </summary>
        public int TotalMonsterCount
        {
            get { return CatchMonsterCount + RemainMonsterCount; }
        }

        public int CatchMonsterCount { get; private set; }
        public int RemainMonsterCount { get; set; }
        public int SemiBossMonsterCount { get; set; }

        public int MyTeamDeadCount { get; private set; }

        public int OtherTeamDeadCount { get; private set; }

        /// <summary>
        /// Same sum idea as TotalMonsterCount, but both parts are set from outside, so nothing here
        /// keeps the total constant.
        /// </summary>
        public int TotalHostageCount
        {
            get { return RescuedHostageCount + RemainHostageCount; }
        }

        public int RescuedHostageCount { get; set; }
        public int RemainHostageCount { get; set; }
        public int ExplorationAkkadCount { get; private set; }

        public WinGoldQuantity WinGoldQuantity { get; set; }

        public GachaResult[] BossRewardItems { get; set; }
        public GachaResult[] SemiBossRewardItems { get; set; }

        private readonly List<GachaResult> m_getItems = new List<GachaResult>();
        /// <summary>
        /// Returns a fresh array on each read, so callers cannot change the recorded list through
        /// it.
        /// </summary>
        public GachaResult[] GetItems
        {
            get { return m_getItems.ToArray(); }
        }

        public int GetStageRewardGold { get; set; }

        public GachaResult GoldenToadDropInfo { get; set; }

        public bool GoldenToad { get; set; }
        public bool CatchGoldenToad { get; private set; }

        public int GroggyCreatureCount { get; set; }

        Gold m_totalWinGold { get { return new Gold(_totalWinGold.Value); } set { _totalWinGold.Value = value.m_value; } }

        Exp m_accumulatedExp { get { return new Exp(_accumulatedExp.Value); } set { _accumulatedExp.Value = value.m_value; } }

        /// <summary>
        /// The bonus is recomputed from IncExpPercent on every read and never stored. If RateLong
        /// yields 200 for a stored 1000, this returns 1200 while the stored total stays 1000.
        /// </summary>
        public Exp AccumulatedExp
        {
            get
            {
                var bonus = new Exp(Engine.Engine.Instance.Player.Stat.IncExpPercent.RateLong(m_accumulatedExp.RawValue));
                return m_accumulatedExp + bonus;
            }
        }

        public float ComboPoint
        {
            get { return m_comboPoint; }
        }

        public int HonorPoint { get; set; }

        /// <summary>
        /// Each read overwrites the auto-play, HP, attack and defence fields with the engine's
        /// current values. The counters from the Inc methods keep accumulating.
        /// </summary>
        public BattleResult BattleResult
        {
            get
            {
                m_battleResult.AutoPlay = Engine.Engine.Instance.IsAutoPlayed;
                m_battleResult.Hp = Engine.Engine.Instance.Player.Hp.RawValue;
                m_battleResult.Attack = Engine.Engine.Instance.Player.Stat.FinalOffenceValue;
                m_battleResult.Defence = Engine.Engine.Instance.Player.Stat.FinalDefenceValue;
                return m_battleResult;
            }
        }

        /// <summary>
        /// Invoked at the end of OnDead for every creature that passes the early checks, including
        /// non-monster types.
        /// </summary>
        public Action<CreatureScript> OnDeadCallback { get; set; }

        public void IncFallKillCount()
        {
            m_battleResult.FallKillCount++;
        }

        public void IncUsingPotionCount()
        {
            m_battleResult.UsingPotionCount++;
        }

        public void IncUsingSpecialPotionCount()
        {
            m_battleResult.UsingPotionCount2++;
        }

        public void IncCounterAttackCount()
        {
            m_battleResult.GuardCounterCount++;
        }

        public void IncRollCount()
        {
            m_battleResult.RollCount++;
        }

        public void IncPlayerDeadCount()
        {
            m_battleResult.PlayerDeadCount++;
        }

        /// <summary>
        /// In Normal combat gold always drops, whatever was set. The setter only matters for other
        /// combat types.
        /// </summary>
        public bool IsGoldDrop
        {
            get { return Engine.Engine.Instance.CombatType == CombatType.Normal || m_isGoldDrop; }
            set { m_isGoldDrop = value; }
        }

        int m_bossRewardCount;
        int m_semibossRewardCount;

        /// <summary>
        /// Rewinds the reward indices, so the next boss kill takes BossRewardItems[0] again, and
        /// clears collected items. Kill counts, gold and exp are left alone.
        /// </summary>
        public void RefreshRewardItemDatas()
        {
            m_getItems.Clear();
            m_bossRewardCount = 0;
            m_semibossRewardCount = 0;
        }

        public void AppendComboPoint(float appendPoint)
        {
            m_comboPoint += appendPoint;
        }

        /// <summary>
        /// Array order follows the dictionary's enumeration, and there is one entry per distinct
        /// ClassID.
        /// </summary>
        public BattleEndRequestPacket.CatchMonster[] GetCatchMonsters()
        {
            BattleEndRequestPacket.CatchMonster[] results = new BattleEndRequestPacket.CatchMonster[m_catchMonsterCounts.Count];
            int index = 0;
            foreach (KeyValuePair<int, int> kv in m_catchMonsterCounts)
            {
                results[index++] = new BattleEndRequestPacket.CatchMonster(kv.Key, kv.Value);
            }
            return results;
        }

        /// <summary>
        /// Must run before the creature's IsDead flag is set, or the death is ignored.
        /// ExcludeGainExp skips everything, including the callback.
        /// </summary>
        public void OnDead(CreatureScript creature)
        {
            if (creature.IsDead)
                return;
            if (creature.ExcludeGainExp)
                return;

            // ShowGotItem runs before ProcessGold and ProcessExp, so the reward is recorded even
            // when gold or exp are then skipped by their own checks.
            if (CreatureTypeHelper.IsMonsterType(creature.CreatureType))
            {
                CatchMonsterCount++;
                RemainMonsterCount--;
                if (creature.CreatureType == CreatureType.SemiBossMonster)
                    SemiBossMonsterCount++;

                // Increments an existing ClassID entry or creates it at 1.
                if (m_catchMonsterCounts.ContainsKey(creature.ClassID))
                    m_catchMonsterCounts[creature.ClassID] += 1;
                else
                    m_catchMonsterCounts.Add(creature.ClassID, 1);

                ShowGotItem(creature.CreatureType);
                ProcessGold(creature);
                ProcessExp(creature);
            }

            if (creature.CreatureType == CreatureType.GoldenToad)
                CatchGoldenToad = true;

            if (OnDeadCallback != null)
                OnDeadCallback(creature);
        }

        /// <summary>
        /// Runs only when gold drops and the creature is the player's enemy. Kill gold goes to both
        /// the total and the tip basket, then may heal in conquest maps.
        /// </summary>
        void ProcessGold(CreatureScript creature)
        {
            if (IsGoldDrop == false)
                return;

            if (Engine.Engine.Instance.Player.IsEnemy(creature) == false)
                return;

            // Base gold by creature type. Types not listed in AccWinGold give zero.
            Gold killingGold = AccWinGold(creature);

            killingGold = GetExtraGoldWithSemiBoss(creature, killingGold);

            m_totalWinGold += killingGold;
            m_goldBasket += killingGold;
            GoldToHp(killingGold);
        }
        /// <summary>
        /// Only semi-bosses on conquest maps qualify. RandomSuccessMan rolls against the player's
        /// stat percent, and on success the gold is replaced by gold.Percent(150).
        /// </summary>
        static Gold GetExtraGoldWithSemiBoss(CreatureScript creature, Gold gold)
        {
            if (Engine.Engine.Instance.IsConquestMap == false)
                return gold;

            if (creature.CreatureType != CreatureType.SemiBossMonster)
                return gold;

            long percent = Engine.Engine.Instance.Player.Stat.SemiBossKillExtraGoldProbabilityPercent.Raw;

            if (Util.RandomSuccessMan(percent))
                gold = gold.Percent(150);

            return gold;
        }

        /// <summary>
        /// Exp is earned only in Normal combat, from enemies, and while the player is below both
        /// the class level cap and the guardian level cap.
        /// </summary>
        void ProcessExp(CreatureScript creature)
        {
            if (Engine.Engine.Instance.CombatType != CombatType.Normal)
                return;

            if (Engine.Engine.Instance.Player.IsEnemy(creature) == false)
                return;

            // The class level stops exp only on an exact match with the cap, while the guardian
            // level stops it at or above its cap.
            if(Engine.Engine.Instance.Player.Stat.Level.RawValue == FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value ||
                Engine.Engine.Instance.Player.Stat.Level.GuardianValue >= FormulaTable.Get(FormulaDataTitle.Max_Class_GuardianLevel).Value)
                return;

            // The kill's exp goes to the total and to the basket, then is applied to the player's
            // stats right away.
            Exp earnExp = new Exp(creature.Stat.RewardExp);
            m_accumulatedExp += earnExp;
            m_expBasket += earnExp;
            ProcessLevelUp(earnExp);
        }

        /// <summary>
        /// Raises the player's exp on the client. The level-up effect plays only when
        /// IncreaseExpOnlyClient reports a level gain, using the new level.
        /// </summary>
        static void ProcessLevelUp(Exp exp)
        {
            bool increased = Engine.Engine.Instance.Player.Stat.IncreaseExpOnlyClient(exp);
            if (increased)
            {
                Util.CreateLevelUpEffect(Engine.Engine.Instance.Player.Stat.Level.RawValue);
            }
        }
        
        /// <summary>
        /// Each boss or semi-boss kill consumes the next entry of its array. With two boss rewards
        /// and three boss kills, the first two are recorded and the third records nothing.
        /// </summary>
        void ShowGotItem(CreatureType creatureType)
        {
            if (Engine.Engine.Instance.CombatType != CombatType.Normal)
                return;
            if (Engine.Engine.Instance.UIContainer == null)
                return;

            // The boss check comes first, so any type IsBoss accepts never reaches the semi-boss
            // branch.
            if (CreatureTypeHelper.IsBoss(creatureType))
            {
                if (BossRewardItems.Length <= m_bossRewardCount)
                    return;

                string iconURL = string.Empty;
                string value = string.Empty;
                GachaResult rewardItem = BossRewardItems[m_bossRewardCount];

                GradeType itemGrade;
                GachaTypeToURLAndValue(rewardItem, out itemGrade, out iconURL, out value);

                // A looting popup is shown only for Item rewards with an icon. The reward is still
                // added to m_getItems in every case where the index was in range.
                if (iconURL != string.Empty)
                {
                    if (rewardItem.GachaType == GachaType.Item)
                        Engine.Engine.Instance.UIContainer.CreateLooting(GachaResultToInventoryItem(rewardItem));
                }

                m_getItems.Add(BossRewardItems[m_bossRewardCount]);
                m_bossRewardCount++;
            }
            else if (creatureType == CreatureType.SemiBossMonster)
            {
                if (SemiBossRewardItems.Length <= m_semibossRewardCount)
                    return;

                string iconURL = string.Empty;
                string value = string.Empty;
                GachaResult rewardItem = SemiBossRewardItems[m_semibossRewardCount];

                GradeType itemGrade;
                GachaTypeToURLAndValue(rewardItem, out itemGrade, out iconURL, out value);

                if (iconURL != string.Empty)
                {
                    if(rewardItem.GachaType == GachaType.Item)
                        Engine.Engine.Instance.UIContainer.CreateLooting(GachaResultToInventoryItem(rewardItem));
                }

                m_getItems.Add(SemiBossRewardItems[m_semibossRewardCount]);
                m_semibossRewardCount++;
            }
            else if (creatureType == CreatureType.GoldenToad)
            {
                // The toad drop is not indexed, so it is recorded again on each golden toad death
                // while GoldenToad is true.
                if (GoldenToad == false)
                    return;

                string iconURL = string.Empty;
                string value = string.Empty;

                GradeType itemGrade;
                GachaTypeToURLAndValue(GoldenToadDropInfo, out itemGrade, out iconURL, out value);

                m_getItems.Add(GoldenToadDropInfo);

                if (iconURL != string.Empty)
                {
                    if (GoldenToadDropInfo.GachaType == GachaType.Item)
                        Engine.Engine.Instance.UIContainer.CreateLooting(GachaResultToInventoryItem(GoldenToadDropInfo));
                }
            }
        }

        /// <summary>
        /// Treats the gacha Value as an item table id.
        /// </summary>
        private ItemInfo GachaResultToInventoryItem(GachaResult item)
        {
            return ItemTable.GetItemInfo(new ItemTableID(item.Value));
        }

        /// <summary>
        /// An unhandled gacha type yields an empty icon, which ShowGotItem takes as nothing to
        /// show. Callers only look at iconURL afterwards.
        /// </summary>
        void GachaTypeToURLAndValue(GachaResult gacha, out GradeType itemGrade, out string iconURL, out string value)
        {
            switch (gacha.GachaType)
            {
                case GachaType.Item:
                    {
                        ItemInfo itemInfo = ItemTable.GetItemInfo(new ItemTableID(gacha.Value));
                        itemGrade = itemInfo.Grade;
                        iconURL = itemInfo.IconID;
                        value = itemInfo.Name + UIStringDatas.GetStringData(UIStringDatas.StringData.To) + " " +
                                UIStringDatas.GetStringData(UIStringDatas.StringData.GetThis);
                        break;
                    }
                case GachaType.Stack_Item:
                    {
                        StackItemInfo itemInfo = StackItemTable.GetInfo(new StackItemTableID(gacha.Value));
                        itemGrade = itemInfo.Grade;
                        iconURL = itemInfo.IconID;
                        value = itemInfo.Name + UIStringDatas.GetStringData(UIStringDatas.StringData.To) + " " + gacha.StackCount +
                                UIStringDatas.GetStringData(UIStringDatas.StringData.GetCount);
                        break;
                    }
                case GachaType.Gold:
                    // Gold rewards get a fixed sprite name, but callers create looting only for
                    // Item rewards, so gold shows no popup there.
                    iconURL = "MoneyButtonImage";
                    itemGrade = GradeType.None;
                    value = gacha.Value + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.GetGolds);
                    break;
                default:
                    iconURL = string.Empty;
                    itemGrade = GradeType.None;
                    value = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Three boss kinds share BossGold. Every other type falls through to zero.
        /// </summary>
        Gold AccWinGold(CreatureScript creature)
        {
            switch (creature.CreatureType)
            {
                case CreatureType.Monster:
                    return WinGoldQuantity.MonsterGold;
                case CreatureType.SemiBossMonster:
                    return WinGoldQuantity.SemiGold;
                case CreatureType.BossMonster:
                case CreatureType.RaidBossMonster:
                case CreatureType.ChapterBossMonster:
                    return WinGoldQuantity.BossGold;
                case CreatureType.GoldenToad:
                    return WinGoldQuantity.ToadGold;
            }

            return Gold.Zero;
        }

        /// <summary>
        /// Starts a tip window. Kill gold added by ProcessGold accumulates in the basket from here.
        /// </summary>
        public void StartGoldTipCounting()
        {
            m_goldBasket = Gold.Zero;
        }

        /// <summary>
        /// Adds percent of the basket to the total, applies gold-to-HP, then empties the basket. If
        /// Percent(50) of a 200 basket is 100, the total gains 100 and 100 is returned.
        /// </summary>
        public Gold EndGoldTipCounting(int percent)
        {
            Gold tipGold = m_goldBasket.Percent(percent);
            m_totalWinGold += tipGold;
            GoldToHp(tipGold);
            m_goldBasket = Gold.Zero;
            return tipGold;
        }

        /// <summary>
        /// Heals only on conquest maps and only when the player's GoldToHpPercent is non-zero. The
        /// HP amount comes from RateInt on the gold's raw value.
        /// </summary>
        static void GoldToHp(Gold gold)
        {
            if (Engine.Engine.Instance.IsConquestMap == false)
                return;

            if (Engine.Engine.Instance.Player.Stat.GoldToHpPercent.Raw == 0)
                return;

            int hp = Engine.Engine.Instance.Player.Stat.GoldToHpPercent.RateInt((int)gold.RawValue);
            Engine.Engine.Instance.Player.CureHpAndSendPacket(hp, true);
        }

        /// <summary>
        /// The level check and total update are skipped for a zero bonus. The basket is cleared
        /// either way, so calling with an empty basket returns zero.
        /// </summary>
        public Exp AdjustmentExpTip(int percent)
        {
            Exp bounus = m_expBasket.Percent(percent);
            if (bounus != Exp.Zero)
            {
                m_accumulatedExp += bounus;
                ProcessLevelUp(bounus);
            }
            m_expBasket = Exp.Zero;
            return bounus;
        }

        /// <summary>
        /// Returns zero with no player. Partial toad gold is added before the IncGoldPercent bonus,
        /// so the bonus also applies to it.
        /// </summary>
        public Gold GetTotalWinGold()
        {
            if (Engine.Engine.Instance.Player == null)
                return Gold.Zero;

            Gold goldenToadLeftHpGold = GetGoldenToadLeftHpGold();
            Gold winGold = m_totalWinGold + goldenToadLeftHpGold;
            Gold bonus = new Gold(Engine.Engine.Instance.Player.Stat.IncGoldPercent.RateLong(winGold.RawValue));
            Gold result = winGold + bonus;
            return result;
        }

        /// <summary>
        /// If the toad was caught it gives full ToadGold. Otherwise the payout matches the HP
        /// removed: ToadGold 1000 with 0.25 HP left gives (long)750f = 750.
        /// </summary>
        Gold GetGoldenToadLeftHpGold()
        {
            if (CatchGoldenToad)
                return new Gold(WinGoldQuantity.ToadGold.RawValue);

            float goldF = WinGoldQuantity.ToadGold.RawValue * (1f - m_goldenToadLeftHpRate);
            Gold gold = new Gold((long)goldF);
            return gold;
        }

        /// <summary>
        /// Expects a fraction, where 1 is untouched and 0 is drained. It feeds
        /// GetGoldenToadLeftHpGold.
        /// </summary>
        public void SetGoldenToadLeftHpRate(float hpRate)
        {
            m_goldenToadLeftHpRate = hpRate;
        }

        /// <summary>
        /// Box gold goes to the total but not to the tip basket, so tips never include it.
        /// </summary>
        public void BoxOpened()
        {
            m_totalWinGold += WinGoldQuantity.BoxGold;
            GoldToHp(WinGoldQuantity.BoxGold);
        }

        /// <summary>
        /// Like BoxOpened, this bypasses the basket and the gold-drop checks.
        /// </summary>
        public void AppendGoldReward(Gold goldReward)
        {
            m_totalWinGold += goldReward;
            GoldToHp(goldReward);
        }

        /// <summary>
        /// Null items are ignored.
        /// </summary>
        public void AppendExplorationItems(ExplorationRewardItem item)
        {
            if (item == null)
                return;

            m_explorationRewardItems.Add(item);
        }

        public void AppendExplorationAkkadReward(int akkadRewardCount)
        {
            ExplorationAkkadCount += akkadRewardCount;
        }

        /// <summary>
        /// True once GroggyCreatureCount reaches 5 or more.
        /// </summary>
        public bool IsOverMaxGroggCreatureCount()
        {
            if (GroggyCreatureCount < MaxGroggyCreatureCount)
                return false;
     
            return true;
        }
    }

    /// <summary>
    /// m_used is set when the entry fires and nothing here clears it, so each entry fires at most
    /// once per timer instance.
    /// </summary>
    [Serializable]
    public class EventReceiveSocketByTime
    {
        public float m_time;
        public EventReceiveSocket[] m_receiveSockets;
        [HideInInspector]
        public bool m_used = false;
    }

    /// <summary>
    /// Trigger event index 0 maps to "Start" (Begin) and index 1 to "Stop", matching the order of
    /// GetEventNames.
    /// </summary>
    public class CombatTimer : AbstractTriggerEventReceiver, IEventReceiverContainer
    {
        /// <summary>
        /// Sentinel telling the next running Process call to start measuring from the current tick,
        /// so stopped or paused time is not counted.
        /// </summary>
        const long NotSetTick = long.MinValue;

        /// <summary>
        /// DateTime ticks are 100 ns each, so this is the number of ticks in one second.
        /// </summary>
        const float OneTenMillionF = 10000000f;

        public enum GameResult
        {
            Victory,
            Defeat,
            None
        }

        public float m_gameTime;    // GameTime이 0보다 크면 CountDown, 작거나 같으면 CountUp, GameTime = 0.0f초는 계측된다.

        public GameResult m_gameResultWhenTimeOver;

        public string m_timeOverMsg;

        public event Action OnTimeOver;

        public EventReceiveSocketByTime[] m_receiveSockets;

        long m_latestTick = NotSetTick;

        public int currentSecond
        {
            get;
            private set;
        }

        /// <summary>
        /// Running time in ticks, grown only while the timer is enabled and the engine is not
        /// paused.
        /// </summary>
        FLSecureLong m_elapsedTick;

        /// <summary>
        /// Marks a stop caused by a user-control halt, so only that kind of stop resumes on its own
        /// when the halt ends.
        /// </summary>
        bool m_stopByUserControlHalt;

        bool m_enabled = false;

        /// <summary>
        /// Sets the count direction on Awake. Start only enlarges a positive m_gameTime, so the
        /// direction stays valid.
        /// </summary>
        protected override void AwakeImpl()
        {
            CheckTimerType();
        }

        public void CheckTimerType()
        {
            IsAscending = m_gameTime <= 0; // IsAscending : true라면 타이머는 초 기준으로 증가한다.
        }

        /// <summary>
        /// Extends only countdown timers, and only in Normal and WeekdayDungeon combat, by the
        /// engine's AddCombatTime.
        /// </summary>
        void Start()
        {
            if (Engine.Engine.Instance.CombatType == CombatType.Normal ||
                Engine.Engine.Instance.CombatType == CombatType.WeekdayDungeon)
                if (m_gameTime > 0) {
                    m_gameTime += Engine.Engine.Instance.AddCombatTime;
                }
        }

        /// <summary>
        /// Event indices other than 0 and 1 are ignored.
        /// </summary>
        public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
        {
            switch (eventIndex)
            {
                case 0:
                    Begin();
                    break;
                case 1:
                    Stop();
                    break;
            }
        }

        protected override string[] GetEventNames()
        {
            return new string[] { "Start", "Stop" };
        }

        /// <summary>
        /// Wall-clock time, so elapsed time does not follow any game time scaling.
        /// </summary>
        long Now
        {
            get { return DateTime.Now.Ticks; }
        }

        public void Process()
        {
            // Automatic halt stop and resume apply only outside network play and InfinityTower.
            if (CombatTypeHelper.IsNetworkPlay(Engine.Engine.Instance.CombatType) == false && 
                Engine.Engine.Instance.CombatType != CombatType.InfinityTower)
            {
                if (Engine.Engine.Instance.UserControlHalt.Halt)
                {
                    if (m_enabled)
                    {
                        m_stopByUserControlHalt = true;
                        Stop();
                    }
                }
                else if (m_enabled == false && m_stopByUserControlHalt)
                {
                    m_stopByUserControlHalt = false;
                    Begin();
                }
            }

            // Resetting the tick while disabled or paused means that after resuming, the first
            // delta does not include the gap.
            if (m_enabled == false)
            {
                ResetLatestTick();
                return;
            }

            if (Engine.Engine.Instance.IsPaused)
            {
                ResetLatestTick();
                return;
            }

            // The first running call after a reset measures a delta of about zero. The
            // positive-delta check also ignores the clock moving backwards.
            if (m_latestTick == NotSetTick)
            {
                m_latestTick = Now;
            }

            long delta = Now - m_latestTick;
            if (delta > 0)
            {
                m_elapsedTick.Value += delta;
            }

            m_latestTick = Now;

            // The same second value drives the HUD, the socket events and the time-over check.
            currentSecond = GetGameTimeSec();
            SetHudTimer(currentSecond);
            CheckTimerEvent(currentSecond);
        }

        void SetHudTimer(int value)
        {
            // Once time is over the HUD is no longer updated, so it keeps the last value shown.
            if (IsTimeOver)
                return;

            CombatHUDScene combatHUDScene = Engine.Engine.Instance.UIContainer.CombatHUDScene;
            if (combatHUDScene != null)
                Engine.Engine.Instance.UIContainer.CombatHUDScene.SetTimer(IsAscending, Util.GetTimeString(value));
        }

        /// <summary>
        /// TryCheckTimerEvent runs before the time-over check, so sockets due at the final second
        /// still fire.
        /// </summary>
        void CheckTimerEvent(long value)
        {
            TryCheckTimerEvent(value);

            // Count Down
            if (IsAscending == false && value <= 0)
            {
                IsTimeOver = true;

                if (OnTimeOver != null)
                    OnTimeOver();

                if (string.IsNullOrEmpty(m_timeOverMsg) == false)
                    Engine.Engine.Instance.UIContainer.CreateIngameNotice(true, m_timeOverMsg, null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
            }
        }

        /// <summary>
        /// The comparisons are strict. Counting up, an entry at 10 fires once the second reaches
        /// 11. Counting down, it fires at 9.
        /// </summary>
        void TryCheckTimerEvent(float gameTime)
        {
            if (m_receiveSockets == null)
                return;

            foreach (EventReceiveSocketByTime es in m_receiveSockets)
            {
                if (es.m_used)
                    continue;

                bool res = false;
                if (IsAscending)
                {
                    if (gameTime > es.m_time)
                        res = true;
                }
                else
                {
                    if (gameTime < es.m_time)
                        res = true;
                }
                if (res)
                {
                    es.m_used = true;
                    foreach (EventReceiveSocket sock in es.m_receiveSockets)
                    {
                        sock.Activate(Engine.Engine.Instance.Player, gameObject);
                    }
                }
            }
        }

        public bool IsTimeOver { get; private set; }

        public GameResult GameResultWhenTimeOver
        {
            get { return m_gameResultWhenTimeOver; }
        }

        public bool IsAscending { get; private set; }

        /// <summary>
        /// Truncates toward zero, so 25,000,000 ticks give 2 seconds.
        /// </summary>
        public int GetElapsedSec()
        {
            return (int)(m_elapsedTick.Value / (long)OneTenMillionF);
        }

        /// <summary>
        /// A countdown from 60 after 25,000,000 ticks gives 60 − 2 = 58. A fractional m_gameTime is
        /// truncated by the long cast, and negative results clamp to 0.
        /// </summary>
        public int GetGameTimeSec()
        {
            long result = m_elapsedTick.Value;
            result /= (long)OneTenMillionF;

            if (IsAscending == false)
            {
                result = (long)(m_gameTime - result);
            }

            return Mathf.CeilToInt(Mathf.Max(result, 0));
        }

        /// <summary>
        /// The divisor is 10,000 ticks per millisecond. A 60 s countdown after 25,000,000 ticks
        /// gives 60,000 − 2,500 = 57,500.
        /// </summary>
        public int GetTimeMilliSec()
        {
            long result = m_elapsedTick.Value;
            result /= (long)OneTenMillionF / 1000;

            if (IsAscending == false)
            {
                result = (long)(m_gameTime * 1000f - result);
            }

            return Mathf.CeilToInt(Mathf.Max(result, 0));
        }

        /// <summary>
        /// Calling Begin again while running does nothing. Otherwise timing starts from the next
        /// Process call.
        /// </summary>
        public void Begin()
        {
            if (m_enabled == false)
            {
                ResetLatestTick();
                m_enabled = true;
            }
        }

        public void Stop()
        {
            if (m_enabled)
            {
                ResetLatestTick();
                m_enabled = false;
            }
        }

        void ResetLatestTick()
        {
            m_latestTick = NotSetTick;
        }

        /// <summary>
        /// Yields each time entry labelled "Time" plus its m_time, lazily as it is enumerated.
        /// </summary>
        public IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays 
        {
            get
            {
                if (m_receiveSockets != null)
                {
                    for (int i = 0; i < m_receiveSockets.Length; i++)
                    {
                        string str = string.Format("Time {0}", m_receiveSockets[i].m_time);
                        yield return new KeyValuePair<string, EventReceiveSocket[]>(str, m_receiveSockets[i].m_receiveSockets);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each entry's socket array with the cleaner's result, skipping null entries and
        /// null arrays.
        /// </summary>
        public void EventReceiverSocketsCleaning()
        {
            if (m_receiveSockets != null)
            {
                for (int i = 0; i < m_receiveSockets.Length; i++)
                {
                    var tmp = m_receiveSockets[i];
                    if (tmp == null || tmp.m_receiveSockets == null)
                        continue;

                    tmp.m_receiveSockets = EventReceiverSocketsCleaner.Cleaning(tmp.m_receiveSockets);
                }
            }
        }


    }
}
