/*
 * Reads ranking reward rows from CSV streams into read-only RewardDesc records held in static
 * lists. Load uses each row's CombatType column to route it into one of five per-mode lists.
 * LoadLeagueRankingReward puts every row of a separate league file into one list, tagged with its
 * PvpLeagueClass. Callers then fetch a mode's list directly, or a filtered copy for one league
 * class. Neither loader clears first, so Clear must run before reloading or rows accumulate.
 */
using ServerLibrary.Packets;
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

/// <summary>
/// Read-only reward row whose fields are fixed at construction. PvpLeagueClass is -1 for rows from
/// the per-mode table.
/// </summary>
public class RewardDesc
{
    public readonly int TableID;
    public readonly RewardDescTable.RewardFormulaType	Reward_Formula;
    public readonly int Min;
    public readonly int Max;
    public readonly int Gem;
    public readonly int Gold;
    public readonly int HonorPoint;
    public readonly int PackageItem_0;
    public readonly int PackageItem_1;
    public readonly int PackageItem_2;
    public readonly int Count;
    public readonly int PvpLeagueClass;

    /// <summary>
    /// Every parameter after Reward_Formula_ is an int, so a swapped argument still compiles.
    /// Honor_ and Count_ come before the three package items here, unlike the field declaration
    /// order.
    /// </summary>
    public RewardDesc(int TableID_, RewardDescTable.RewardFormulaType Reward_Formula_, int Min_, int Max_, int Gem_, int Gold_, int Honor_, int Count_, int PackageItem_0_, int PackageItem_1_, int PackageItem_2_, int PvpLeagueClass_ = -1)
    {
        TableID = TableID_;
        Reward_Formula = Reward_Formula_;
        Min = Min_;
        Max = Max_;
        Gem = Gem_;
        Gold = Gold_;
        HonorPoint = Honor_;
        Count = Count_;
        PackageItem_0 = PackageItem_0_;
        PackageItem_1 = PackageItem_1_;
        PackageItem_2 = PackageItem_2_;
        PvpLeagueClass = PvpLeagueClass_;
    }
}

public class RewardDescTable
{
    private const string _TableID = "TableID";
    private const string _CombatType = "CombatType";
    public static List<RewardDesc> m_leagueRankingRewardsList = new List<RewardDesc>();
    private const string _PvpLeagueClass = "PvpLeagueClass";
    public static List<RewardDesc> m_abyssRankingRewardsList = new List<RewardDesc>();
    public static List<RewardDesc> m_infinityTowerRankingRewardsList = new List<RewardDesc>();
    public static List<RewardDesc> m_freeForAllRankingRewardsList = new List<RewardDesc>();
    public static List<RewardDesc> m_eliteRaidRankingRewardsList = new List<RewardDesc>();
    public static List<RewardDesc> m_guildBattleRankingRewardsList = new List<RewardDesc>();
    /// <summary>
    /// These initializers may name constants declared further down because const values are
    /// resolved at compile time.
    /// </summary>
    public static string[] ColumnNames = new string[] {_TableID, _CombatType, _Reward_Formula, _Min, _Max, _Gem, _Gold, _Honor, _Count, _PackageItem_0, _PackageItem_1, _PackageItem_2};
    public static string[] LeagueColumnNames = new string[] { _TableID, _PvpLeagueClass, _Reward_Formula, _Min, _Max, _Gem, _Honor, _Count, _PackageItem_0, _PackageItem_1, _PackageItem_2 };
    private const string _Reward_Formula = "Reward_Formula";
    private const string _Min = "Min";
    private const string _Max = "Max";
    private const string _Gem = "Gem";
    private const string _Gold = "Gold";
    private const string _Honor = "HonorPoint";
    private const string _PackageItem_0 = "PackageItem_0";
    private const string _PackageItem_1 = "PackageItem_1";
    private const string _PackageItem_2 = "PackageItem_2";
    private const string _Count = "Count";

    // 리그 보상은 관리가 필요해서 타입별로 나누지 않고 리스트로 따로 관리한다.
    public enum RewardFormulaType
    {
        Ranking = 0,
        RankingGrade,
        PVPLeagueClass,
    }

    public static void Load(Stream stream)
    {
        CSVData csvData = CSVLoader.Load(stream, ',');
        for (int rowIdx = 0; rowIdx < csvData.RowCount; ++rowIdx)
        {
            CSVRow csvRow = csvData.GetRow(rowIdx);

            bool hasCombatType = false;
            // Rows with no usable CombatType are skipped. The Normal default only fills the out
            // value and is never stored.
            CombatType combatType = csvRow.SafeGetEnum<CombatType>(_CombatType, CombatType.Normal, out hasCombatType);
            if (hasCombatType == false)
                continue;

            // When Reward_Formula is absent, RankingGrade is used. PvpLeagueClass is set to -1
            // because this table has no league column.
            RewardDesc rDesc = new RewardDesc(
                csvRow.GetInt(_TableID),
                csvRow.SafeGetEnum<RewardDescTable.RewardFormulaType>(_Reward_Formula, RewardFormulaType.RankingGrade),
                csvRow.GetInt(_Min),
                csvRow.GetInt(_Max),
                csvRow.GetInt(_Gem),
                csvRow.GetInt(_Gold),
                csvRow.GetInt(_Honor),
                csvRow.GetInt(_Count),
                csvRow.GetInt(_PackageItem_0),
                csvRow.GetInt(_PackageItem_1),
                csvRow.GetInt(_PackageItem_2),
				-1
				);

            // Only five combat types have a list. A row with any other type, such as Normal, is
            // parsed and then dropped.
            switch (combatType)
            {
                case CombatType.Defence:
                    m_abyssRankingRewardsList.Add(rDesc);
                    break;
                case CombatType.InfinityTower:
                    m_infinityTowerRankingRewardsList.Add(rDesc);
                    break;
                case CombatType.FreeForAll:
                    m_freeForAllRankingRewardsList.Add(rDesc);
                    break;
                case CombatType.EliteRaid:
                    m_eliteRaidRankingRewardsList.Add(rDesc);
                    break;
                case CombatType.GuildBattle:
                    m_guildBattleRankingRewardsList.Add(rDesc);
                    break;
            }
        }
    }

    public static void LoadLeagueRankingReward(Stream stream)
    {
        CSVData csvData = CSVLoader.Load(stream, ',');
        for (int rowIdx = 0; rowIdx < csvData.RowCount; ++rowIdx)
        {
            CSVRow csvRow = csvData.GetRow(rowIdx);

            // Same layout as Load plus the PvpLeagueClass column, with no CombatType filter, so
            // every row is kept.
            RewardDesc rDesc = new RewardDesc(
                csvRow.GetInt(_TableID),
                csvRow.SafeGetEnum<RewardDescTable.RewardFormulaType>(_Reward_Formula, RewardFormulaType.RankingGrade),
                csvRow.GetInt(_Min),
                csvRow.GetInt(_Max),
                csvRow.GetInt(_Gem),
                csvRow.GetInt(_Gold),
                csvRow.GetInt(_Honor),
                csvRow.GetInt(_Count),
                csvRow.GetInt(_PackageItem_0),
                csvRow.GetInt(_PackageItem_1),
                csvRow.GetInt(_PackageItem_2),
                csvRow.GetInt(_PvpLeagueClass)
                );


            // All league classes share this one list. GetRewardListByLeagueClass separates them by
            // class.
            m_leagueRankingRewardsList.Add(rDesc);
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so adding or removing entries changes the table
    /// for every later caller. An unmapped type logs a warning through Util.EditorLogWarning and
    /// returns null, which callers must check.
    /// </summary>
    public static List<RewardDesc> GetRewardListByCombatType(CombatType combatType_)
    {
        switch (combatType_)
        {
            case CombatType.Defence:
                return m_abyssRankingRewardsList;
            case CombatType.InfinityTower:
                return m_infinityTowerRankingRewardsList;
            case CombatType.FreeForAll:
                return m_freeForAllRankingRewardsList;
            case CombatType.EliteRaid:
                return m_eliteRaidRankingRewardsList;
            case CombatType.GuildBattle:
                return m_guildBattleRankingRewardsList;
            default:
                Util.EditorLogWarning("Invalid combat type: " + combatType_);
                return null;
        }
    }

    /// <summary>
    /// Builds a new list of every league row whose PvpLeagueClass equals leagueClass, in file
    /// order. An unknown class gives an empty list, not null.
    /// </summary>
    public static List<RewardDesc> GetRewardListByLeagueClass(int leagueClass)
    {
        List<RewardDesc> rewardDescList = new List<RewardDesc>();

        for (int i = 0; i < m_leagueRankingRewardsList.Count; i++) {

            int count = m_leagueRankingRewardsList[i].PvpLeagueClass;
            if (count == leagueClass) {
                rewardDescList.Add(m_leagueRankingRewardsList[i]);
            }
        }
        
        return rewardDescList;
    }

    public static void Clear()
    {
        // Empties all six lists in place. A reference already obtained from
        // GetRewardListByCombatType therefore becomes empty too.
        m_leagueRankingRewardsList.Clear();
        m_abyssRankingRewardsList.Clear();
        m_infinityTowerRankingRewardsList.Clear();
        m_freeForAllRankingRewardsList.Clear();
        m_eliteRaidRankingRewardsList.Clear();
        m_guildBattleRankingRewardsList.Clear();
    }
}
