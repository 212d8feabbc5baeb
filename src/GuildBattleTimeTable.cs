/*
 * Loads guild battle schedules from CSV into a static dictionary keyed by the GuildBattleTimeName
 * value parsed from each row's CombatType column. A row can hold up to five StartTimeN/EndTimeN
 * column pairs. Only pairs with a non-blank start are kept, as trimmed strings in column order.
 * GetGuildBattleTimeInfo returns null, after logging, on a missing key, and Clear empties the
 * table for reloading.
 */
using System.IO;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Assets.Script.Engine;

public class GuildBattleTimeTable
{
    public class GuildBattleTimeInfo
    {
        public string CombatType;
        public string[] StartTime;
        public string[] EndTime;
        public int CheckTimeCount;

        /// <summary>
        /// Copies both arrays into new ones sized by the start count, so the info keeps no
        /// reference to the caller's arrays; the end array must be at least that long. Load always
        /// passes two arrays of equal length.
        /// </summary>
        public GuildBattleTimeInfo(string _combatType, string[] _startTime, string[] _endTime, int _checkTimeCount)
        {
            int timeCount = 0;

            CombatType = _combatType;
            timeCount = _startTime.Length;
            StartTime = new string[timeCount];
            EndTime = new string[timeCount];
            CheckTimeCount = _checkTimeCount;

            for (int i = 0; i < timeCount; i++)
            {
                StartTime[i] = _startTime[i];
                EndTime[i] = _endTime[i];
            }
        }
    }

    /// <summary>
    /// Each row reads the columns StartTime1 to StartTime5 and EndTime1 to EndTime5.
    /// </summary>
    private const int TimeColumnCount = 5;

    private const string _CombatType = "CombatType";
    private const string _CheckTimeCount = "CheckTimeCount";
    private const string _StartTime = "StartTime";
    private const string _EndTime = "EndTime";

	private static readonly Dictionary<GuildBattleTimeName, GuildBattleTimeInfo> m_elements = new Dictionary<GuildBattleTimeName, GuildBattleTimeInfo>();

	public static void Load(Stream stream)
	{
        var csvData = CSVLoader.Load(stream, ',');
        for (int i = 0; i < csvData.RowCount; ++i)
        {
            var row = csvData.GetRow(i);

            var startTimeList = new List<string>();
            var endTimeList = new List<string>();

            for (int j = 1; j <= TimeColumnCount; j++ )
            {
                var startTime = row.GetString(string.Format("{0}{1}", _StartTime, j)).Trim();
                var endTime = row.GetString(string.Format("{0}{1}", _EndTime, j)).Trim();

                // A pair is kept or dropped on its start cell alone, so a kept end may be empty.
                // For example, starts "A", "" and "B" give two pairs, stored at positions 0 and 1.
                if (!string.IsNullOrEmpty(startTime))
                {
                    startTimeList.Add(startTime);
                    endTimeList.Add(endTime);
                }
            }


            // The key comes from the same column that is stored as CombatType text; Add throws if
            // two rows name the same value.
            var key = row.GetEnum<GuildBattleTimeName>(_CombatType);

            var newInfo = new GuildBattleTimeInfo(row.GetString(_CombatType), startTimeList.ToArray(), endTimeList.ToArray(), row.GetInt(_CheckTimeCount));
            m_elements.Add(key, newInfo);
        }
    }

    public static GuildBattleTimeInfo GetGuildBattleTimeInfo(GuildBattleTimeName key)
    {
        GuildBattleTimeInfo result;
        if (!m_elements.TryGetValue(key, out result))
        {
            Util.EditorDebugModeLog("Can not Find Guild Formula : " + key);
            return null;
        }

        return result;
    }

	public static void Clear()
    {
        m_elements.Clear();
    }
}
