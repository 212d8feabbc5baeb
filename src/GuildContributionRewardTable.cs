/*
 * Loads guild contribution reward rows from CSV into a static dictionary keyed by ID. Each row's
 * numbered reward columns are expanded into RewardInfo entries. GetGuildContributionRewardInfo
 * returns a row, or logs and returns null, and Clear empties the table so Load can run again.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Script.Engine;

public class GuildContributionRewardTable
{
    private const string _ID = "ID";
    private const string _Name = "Name";
    private const string _Min = "Min";
    private const string _Max = "Max";
    private const string _Box_icon = "Box_icon";
    private const string _ValueCount = "ValueCount";
    private const string _RewardType = "RewardType";
    private const string _Reward_icon = "Reward_icon";
    private const string _RewardValue = "RewardValue";

    /// <summary>
    /// Lists only the fixed columns; the numbered reward columns are built by name inside Load.
    /// </summary>
    public static string[] ColumnNames
    {
        get
        {
            return new[] { _ID,_Name, _Min, _Max, _Box_icon,
                _ValueCount};
        }
    }

    private static readonly Dictionary<int, GuildContributionRewardInfo> m_elements = new Dictionary<int, GuildContributionRewardInfo>();

    public static void Load(Stream stream)
    {
        var csvData = CSVLoader.Load(stream, ',');
        for (int i = 0; i < csvData.RowCount; ++i)
        {
            var row = csvData.GetRow(i);

            var idx = row.GetInt(_ID);

            var newInfo = new GuildContributionRewardInfo();

            newInfo.ID = row.GetInt(_ID);
            newInfo.Name = row.GetString(_Name);
            newInfo.Min = row.GetInt(_Min);
            newInfo.Max = row.GetInt(_Max);
            newInfo.BoxIcon = row.GetString(_Box_icon);
            newInfo.ValueCount = row.GetInt(_ValueCount);
            // ValueCount sets how many numbered column sets are read. For example, 2 reads
            // RewardType_1, RewardValue_1 and Reward_icon_1, then the same three with suffix _2.
            // Zero or a negative value leaves the list empty.
            for (var j = 0; j < newInfo.ValueCount; j++)
            {
                var newRewardInfo = new GuildContributionRewardInfo.RewardInfo();
                newRewardInfo.Reward_Type = row.GetEnum<GuildContributionRewardType>("RewardType_" + (j + 1));
                newRewardInfo.Value = row.GetInt("RewardValue_" + (j + 1));
                newRewardInfo.Icon = row.GetString("Reward_icon_" + (j + 1));
                newInfo.Rewardinfos.Add(newRewardInfo);
            }

            // Throws on a repeated ID, in one file or across loads without Clear.
            m_elements.Add(idx, newInfo);
        }
    }

    public static GuildContributionRewardInfo GetGuildContributionRewardInfo(int key)
    {
        GuildContributionRewardInfo result;
        if (!m_elements.TryGetValue(key, out result))
        {
            Util.EditorDebugModeLog("Can not Find Guild Attend Reward : " + key);
            return null;
        }

        return result;
    }

    public static void Clear()
    {
        m_elements.Clear();
    }
}
