/*
 * Loads guild attendance reward rows from CSV into a static dictionary keyed by ID. Each row has a
 * Min/Max pair, a reward count and up to three typed reward slots. Load must run before any
 * lookup. Clear empties the shared table; loading again without it throws at the first repeated
 * ID, because Dictionary.Add rejects duplicate keys. Lookups return the row itself, the row
 * wrapped in a list, or its non-zero slots flattened into GuildAttendRewardList entries.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Engine;

public class GuildAttendRewardTable
{
    /// <summary>
    /// One parsed CSV row; every field is readonly and is set only by the constructor.
    /// </summary>
    public class GuildAttendRewardInfo
    {
        // key
        public readonly int Id;
        // column
        public readonly string Name;
        public readonly int Min;
        public readonly int Max;
        public readonly int RewardCount;
        public readonly GuildAttendRewardType RewardType_1;
        public readonly int RewardValue_1;
        public readonly string IconURL_1;
        public readonly GuildAttendRewardType RewardType_2;
        public readonly int RewardValue_2;
        public readonly string IconURL_2;
        public readonly GuildAttendRewardType RewardType_3;
        public readonly int RewardValue_3;
        public readonly string IconURL_3;
        public GuildAttendRewardInfo(int id, string name, int min, int max, int rewardCount,
                             GuildAttendRewardType rewardType_1, int rewardValue_1, string iconURL_1,
                             GuildAttendRewardType rewardType_2, int rewardValue_2, string iconURL_2,
                             GuildAttendRewardType rewardType_3, int rewardValue_3, string iconURL_3
                             )
        {
            Id = id;
            Name = name;
            Min = min;
            Max = max;
            RewardCount = rewardCount;
            RewardType_1 = rewardType_1;
            RewardValue_1 = rewardValue_1;
            IconURL_1 = iconURL_1;
            RewardType_2 = rewardType_2;
            RewardValue_2 = rewardValue_2;
            IconURL_2 = iconURL_2;
            RewardType_3 = rewardType_3;
            RewardValue_3 = rewardValue_3;
            IconURL_3 = iconURL_3;
        }

        /// <summary>
        /// Looks only at slot 1. Only the Ticket type gets text, built from a localized template
        /// filled with the value in currency format; every other type returns an empty string.
        /// </summary>
        public string GetReadableRewardTxt()
        {
            switch (RewardType_1)
            {
                case GuildAttendRewardType.Ticket:
                    return string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.PlayTicketCountIndex), 
                                        Util.GetCurrencyFormat(RewardValue_1));
            }

            return string.Empty;
        }
    }

    private const string _ID = "ID";
    private const string _Name = "Name";
    private const string _Min = "Min";
    private const string _Max = "Max";
    private const string _RewardCount = "RewardCount";
    private const string _RewardType_1 = "RewardType_1";
    private const string _RewardValue_1 = "RewardValue_1";
    private const string _IconURL_1 = "IconURL_1";
    private const string _RewardType_2 = "RewardType_2";
    private const string _RewardValue_2 = "RewardValue_2";
    private const string _IconURL_2 = "IconURL_2";
    private const string _RewardType_3 = "RewardType_3";
    private const string _RewardValue_3 = "RewardValue_3";
    private const string _IconURL_3 = "IconURL_3";

    public static string[] ColumnNames
    {
        get
        {
            // Builds a new array on each call, with the column headers in the same order as the
            // constructor's parameters.
            return new[]{_ID, _Name, _Min, _Max, 
            _RewardCount, _RewardType_1, _RewardValue_1,
            _IconURL_1, _RewardType_2, _RewardValue_2, _IconURL_2,
            _RewardType_3, _RewardValue_3, _IconURL_3};
        }
    }

    /// <summary>
    /// Shared by all callers: filled by Load and emptied by Clear. It is keyed by the ID column, so
    /// each ID maps to exactly one row.
    /// </summary>
    private static readonly Dictionary<int, GuildAttendRewardInfo> m_elements = new Dictionary<int, GuildAttendRewardInfo>();

    public static void Load(Stream stream)
    {
        var csvData = CSVLoader.Load(stream, ',');
        for (int i = 0; i < csvData.RowCount; ++i)
        {
            var row = csvData.GetRow(i);

            // ID, Min, Max and RewardCount are read with GetInt. The name and slot columns use
            // Safe getters with defaults of empty string, None and 0, so a blank slot becomes a
            // zero value that GetGuildAttendRewardsListinfo later skips.
            var idx = row.GetInt(_ID);

            var newInfo = new GuildAttendRewardInfo(idx, row.SafeGetString(_Name, string.Empty),
                row.GetInt(_Min), row.GetInt(_Max), row.GetInt(_RewardCount),
                row.SafeGetEnum<GuildAttendRewardType>(_RewardType_1, GuildAttendRewardType.None),
                row.SafeGetInt(_RewardValue_1, 0), row.SafeGetString(_IconURL_1, string.Empty),
                row.SafeGetEnum<GuildAttendRewardType>(_RewardType_2, GuildAttendRewardType.None),
                row.SafeGetInt(_RewardValue_2, 0), row.SafeGetString(_IconURL_2, string.Empty),
                row.SafeGetEnum<GuildAttendRewardType>(_RewardType_3, GuildAttendRewardType.None),
                row.SafeGetInt(_RewardValue_3, 0), row.SafeGetString(_IconURL_3, string.Empty)
                                                    );
            // Throws on an ID repeated within one file, or one already present from an earlier
            // Load.
            m_elements.Add(idx, newInfo);
        }
    }

    public static int Count()
    {
        return m_elements.Count;
    }

    /// <summary>
    /// IDs are unique keys, so at most one row matches. When the key is absent the list stays empty
    /// and indexing [0] throws ArgumentOutOfRangeException, whereas GetGuildAttendRewardInfo
    /// returns null in that case.
    /// </summary>
    public static int ListCount(int key)
    {
        var MaxRewardCount = new List<GuildAttendRewardInfo>();

        // Visits every loaded entry, whatever its ID.
        foreach(var info in m_elements.Values)
        {
            if(key == info.Id)
            {
                MaxRewardCount.Add(info);
            }
        }

        return MaxRewardCount[0].RewardCount;
    }

    /// <summary>
    /// A missing key is logged through the editor debug logger, and the method returns null.
    /// </summary>
    public static GuildAttendRewardInfo GetGuildAttendRewardInfo(int key)
    {
        GuildAttendRewardInfo result;
        if (!m_elements.TryGetValue(key, out result))
        {
            Util.EditorDebugModeLog("Can not Find Guild Attend Reward : " + key);
            return null;
        }

        return result;
    }

    /// <summary>
    /// Scans every value rather than using the key; because IDs are unique, the returned list holds
    /// zero or one row.
    /// </summary>
    public static List<GuildAttendRewardInfo> GetGuildAttendRewardsInfos(int key)
    {
        var result = new List<GuildAttendRewardInfo>();

        foreach(var info in m_elements.Values)
        {
            if(key == info.Id)
            {
                result.Add(info);
            }
        }

        return result;
    }

    /// <summary>
    /// Turns the first matching row into a list of its non-empty slots, in slot order 1, 2, 3; a
    /// key without a row gives an empty list.
    /// </summary>
    public static List<GuildAttendRewardList> GetGuildAttendRewardsListinfo(int key)
    {
        var infos = new List<GuildAttendRewardInfo>();
        var guildRewards = new List<GuildAttendRewardList>();

        foreach(var info in m_elements.Values)
        {
            if(key == info.Id)
            {
                infos.Add(info);
            }
        }

        // Only infos[0] is read, and each slot is kept only when its value is non-zero, whatever
        // its type. For example, slot values 500, 0 and 3 give two entries, taken from slots 1 and
        // 3.
        if(infos.Count == 0)
        {
            return guildRewards;
        }

        // Reward 1
        if(infos[0].RewardValue_1 != 0)
        {
            var guildRewardtype1 = new GuildAttendRewardList();
            guildRewardtype1.rewardType = infos[0].RewardType_1;
            guildRewardtype1.rewardValue = infos[0].RewardValue_1;
            guildRewardtype1.iconName = infos[0].IconURL_1;
            guildRewards.Add(guildRewardtype1);
        }

        // Reward 2
        if (infos[0].RewardValue_2 != 0)
        {
            var guildRewardtype2 = new GuildAttendRewardList();
            guildRewardtype2.rewardType = infos[0].RewardType_2;
            guildRewardtype2.rewardValue = infos[0].RewardValue_2;
            guildRewardtype2.iconName = infos[0].IconURL_2;
            guildRewards.Add(guildRewardtype2);
        }

        // Reward 3
        if (infos[0].RewardValue_3 != 0)
        {
            var guildRewardtype3 = new GuildAttendRewardList();
            guildRewardtype3.rewardType = infos[0].RewardType_3;
            guildRewardtype3.rewardValue = infos[0].RewardValue_3;
            guildRewardtype3.iconName = infos[0].IconURL_3;
            guildRewards.Add(guildRewardtype3);
        }

        return guildRewards;
    }

    /// <summary>
    /// Empties the shared table so a following Load does not hit duplicate IDs.
    /// </summary>
    public static void Clear()
    {
        m_elements.Clear();
    }
}
