/*
 * Loads treasure box definitions from CSV into a static dictionary keyed by ID. Each row gives the
 * box name and icon, open time and cost, gold and gem ranges, and a frame color. It also carries a
 * variable number of reward entries spread across numbered column groups. Callers look a box up
 * with GetTreasureBoxRewardInfo, which gives null for an unknown ID.
 */
using System.Collections.Generic;
using System.IO;

public class TreasureBox_RewardInfo
{
    public int ID;
    public string Box_Name;
    public string Icon_Name;
    public int Open_Time;
    public int Open_Cost;

    public int Gold_Min;
    public int Gold_Max;
    public int Gem_Min;
    public int Gem_Max;

    public int Reward_Count;
    public int Reward_Icon_Frame_Color;
    /// <summary>
    /// One entry per reward column group, in suffix order; filled by Load and empty until then.
    /// </summary>
    public List<RewardInfo> Rewardinfos = new List<RewardInfo>();

    public class RewardInfo
    {
        public RewardType Reward_Type;
        public int ID;
        public string Icon;
        /// <summary>
        /// Read from the Reward_Rate_n column.
        /// </summary>
        public int Gacha;
    }
}

public static class TreasureBox_RewardTable
{
    //#################################################################################
    // Column 이름
    private const string _ID = "ID";
    private const string _Box_Name = "Box_Name";
    private const string _Box_Name_Icon = "Box_Name_Icon";
    private const string _Open_Time = "Open_Time";
    private const string _Open_Cost = "Open_Cost";
    private const string _Gold_Min = "Gold_Min";
    private const string _Gold_Max = "Gold_Max";
    private const string _Gem_Min = "Gem_Min";
    private const string _Gem_Max = "Gem_Max";
    private const string _Reward_Count = "Reward_Count";
    private const string _Reward_Type = "Reward_Type";
    private const string _Reward = "Reward";
    private const string _Reward_Icon = "Reward_Icon";
    private const string _Reward_Gacha = "Reward_Rate";
    private const string _Reward_Icon_Frame_Color = "Icon_Color";

    // Attributes
    private static readonly Dictionary<int, TreasureBox_RewardInfo> m_infos = new Dictionary<int, TreasureBox_RewardInfo>();

    /// <summary>
    /// Lists base names only; the reward columns actually read carry a numeric suffix, such as
    /// Reward_Type_0.
    /// </summary>
    public static string[] ColumnNames {
        get {
            return new[] {
                _ID, _Box_Name, _Box_Name_Icon, _Open_Time, _Open_Cost, _Gold_Min, _Gold_Max, _Gem_Min, _Gem_Max,
                _Reward_Count, _Reward_Type, _Reward, _Reward_Icon, _Reward_Gacha, _Reward_Icon_Frame_Color
            };
        }
    }
    public static void Load(Stream stream) {
        var data = CSVLoader.Load(stream);
        for (int row = 0; row < data.RowCount; row++) {
            CSVRow info = data.GetRow(row);
            int key = info.GetInt(_ID);
            var addValue = new TreasureBox_RewardInfo();
            addValue.ID = info.GetInt(_ID);
            addValue.Box_Name = info.GetString(_Box_Name);
            addValue.Icon_Name = info.GetString(_Box_Name_Icon);
            // Stored as 60 times the column value, so 30 in the sheet becomes 1800 here.
            addValue.Open_Time = info.GetInt(_Open_Time) * 60;
            addValue.Open_Cost = info.GetInt(_Open_Cost);
            addValue.Gold_Min = info.GetInt(_Gold_Min);
            addValue.Gold_Max = info.GetInt(_Gold_Max);
            addValue.Gem_Min = info.GetInt(_Gem_Min);
            addValue.Gem_Max = info.GetInt(_Gem_Max);
            addValue.Reward_Count = info.GetInt(_Reward_Count);
            addValue.Reward_Icon_Frame_Color = info.GetInt(_Reward_Icon_Frame_Color);
            // Reads Reward_Count groups of suffixed columns: a count of 2 reads Reward_Type_0,
            // Reward_0, Reward_Icon_0 and Reward_Rate_0, then the same names with _1. A count of 0
            // or below leaves Rewardinfos empty.
            for(int i=0;i<addValue.Reward_Count;i++)
            {
                var addReward = new TreasureBox_RewardInfo.RewardInfo();
                addReward.Reward_Type = info.GetEnum<RewardType>(_Reward_Type+"_"+i);
                addReward.ID = info.GetInt(_Reward + "_" + i);
                addReward.Icon = info.GetString(_Reward_Icon + "_" + i);
                addReward.Gacha = info.GetInt(_Reward_Gacha + "_" + i);
                addValue.Rewardinfos.Add(addReward);
            }

            // Dictionary.Add throws ArgumentException on a repeated ID, including when Load runs
            // twice without Clear.
            m_infos.Add(key, addValue);
        }
    }


    // Clear
    public static void Clear() {
        m_infos.Clear();
    }

    #region TreasureBoxInfo
    public static TreasureBox_RewardInfo GetTreasureBoxRewardInfo(int key)
    {
        TreasureBox_RewardInfo tempValue;
        // A missing key is logged together with the key and gives null, so callers must check the
        // result.
        if (!m_infos.TryGetValue(key, out tempValue))
        {
            Util.EditorDebugModeLog("Can not Find Guild Attend Reward : " + key);
            return null;
        }
        return tempValue;
    }
    #endregion
}
