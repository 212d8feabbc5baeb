/*
 * Loads strategy reward rows from a CSV stream into a static list of immutable StrategyRewardInfo
 * values, each holding a step number, gold, gem and two pack numbers.
 */
using System.Collections.Generic;
using System.IO;

public struct StrategyRewardInfo {
    public readonly int StrategyRewardStep;
    public readonly ServerLibrary.Packets.Gold gold;
    public readonly ServerLibrary.Packets.Gem gem;
    public readonly int Pack_0;
    public readonly int Pack_1;

    public StrategyRewardInfo(int StrategyRewardStep_, 
        ServerLibrary.Packets.Gold gold_,
        ServerLibrary.Packets.Gem gem_,
        int pack_0, int pack_1) {
        StrategyRewardStep = StrategyRewardStep_;
        gold = gold_;
        gem = gem_;
        Pack_0 = pack_0;
        Pack_1 = pack_1;
    }
}

public class StrategyRewardTable
{
    //#################################################################################
    // Column 이름
    private const string _StrategyRewardStep = "StrategyRewardStep";
    private const string _Gold = "Gold";
    private const string _Gem = "Gem";
    private const string _Pack_0 = "Pack_0";
    private const string _Pack_1 = "Pack_1";

    // Attributes
    public static readonly List<StrategyRewardInfo> m_list = new List<StrategyRewardInfo>();
    public static readonly string[] ColumnNames = {
        _StrategyRewardStep,_Gold,_Gem,_Pack_0,_Pack_1
	};

    /// <summary>
    /// Appends one entry per row without clearing first, so call Clear before loading again; any
    /// column SafeGetInt cannot supply becomes -1, gold and gem included.
    /// </summary>
    public static void Load(Stream stream) {
        var data = CSVLoader.Load(stream);
        for (int row = 0; row < data.RowCount; row++) {
            var info = data.GetRow(row);
            var addValue = new StrategyRewardInfo(
                info.SafeGetInt(_StrategyRewardStep,-1),
                new ServerLibrary.Packets.Gold(info.SafeGetInt(_Gold, -1)),
                new ServerLibrary.Packets.Gem(info.SafeGetInt(_Gem, -1)),
                info.SafeGetInt(_Pack_0,-1),info.SafeGetInt(_Pack_1,-1));
            m_list.Add(addValue);
        }
    }
    public static StrategyRewardInfo Get(int StrategyRewardStep_)
    {
        // Indexes by list position, not by the StrategyRewardStep value, so step numbers only line
        // up if rows are stored in order starting at 0; an out-of-range step throws
        // ArgumentOutOfRangeException.
        return m_list[StrategyRewardStep_];
    }

    public static void Clear() {
        m_list.Clear();
    }

    public static StrategyRewardInfo[] GetInfos() {
        return m_list.ToArray();
    }
}
