/*
 * Holds the gem cost and required level for opening each treasure box slot. The rows are loaded
 * from CSV into a static dictionary keyed by the row's ID column and looked up by that ID.
 */
using System.Collections.Generic;
using System.IO;

public class TreasureBox_OpenCostInfo
{
    public int ID;
    public int Box_Slot;
    public int Box_Open_Level;
    public int Box_Open_Cost_Gem;

    public TreasureBox_OpenCostInfo(int id, int slot, int openLevel, int open_Cost_Gem)
    {
        ID = id;
        Box_Slot = slot;
        Box_Open_Level = openLevel;
        Box_Open_Cost_Gem = open_Cost_Gem;
    }
}

public class TreasureBox_OpenCostTable
{
    // Column 이름
    private const string _ID = "ID";
    private const string _Box_Slot = "Box_Slot";
    private const string _Box_Open_Level = "Box_Open_Level";
    private const string _Box_Open_Cost_Gem = "Box_Open_Cost_Gem";

    // Attributes
    private static readonly Dictionary<int, TreasureBox_OpenCostInfo> m_infos = new Dictionary<int, TreasureBox_OpenCostInfo>();

    /// <summary>
    /// Builds a new array on each call.
    /// </summary>
    public static string[] ColumnNames { get { return new string[]{
        _ID,_Box_Slot,_Box_Open_Level,_Box_Open_Cost_Gem
	};} }

    public static void Load(Stream stream) {
        var data = CSVLoader.Load(stream);
        for (int row = 0; row < data.RowCount; row++) {
            CSVRow info = data.GetRow(row);
            // The ID column serves both as dictionary key and as the info's ID. Dictionary.Add
            // throws ArgumentException if two rows share an ID, and entries from an earlier Load
            // stay until Clear.
            int key = info.GetInt(_ID);
            var addValue = new TreasureBox_OpenCostInfo(
                info.GetInt(_ID),
                info.GetInt(_Box_Slot),
                info.GetInt(_Box_Open_Level),
                info.GetInt(_Box_Open_Cost_Gem));
            m_infos.Add(key, addValue);
        }
    }

    #region 정보 얻기
    public static TreasureBox_OpenCostInfo GetOpenCostInfo(int id)
    {
        TreasureBox_OpenCostInfo tmp;
        // Returns null for an ID that was not loaded.
        if (m_infos.TryGetValue(id, out tmp))
        {
            return tmp;
        }
        return null;
    }
    #endregion

    public static void Clear() {
        m_infos.Clear();
    }
}
