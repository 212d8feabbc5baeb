/*
 * Holds the timed options sent by the server. Each is stamped with Time.realtimeSinceStartup when
 * added, so its elapsed time can be measured against the RemainSec it arrived with. An
 * event-stamped option replaces an existing event option of the same OptionType; all other options
 * are appended even when identical. TimeOptionManagerWrap removes entries by the same index, so
 * both lists must keep the same order.
 */
using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;
using System.Linq;

public class TimeOptionManager
{
	public class TimeOption
	{
		public readonly TimeOptionInfo m_timeOptionInfo;
		/// <summary>
		/// Realtime at insertion; elapsed time is always measured from here.
		/// </summary>
		public readonly float m_insertTime;

		private float m_elapsedSec;

		public TimeOption(TimeOptionInfo info, float insertTime)
		{
			m_timeOptionInfo = info;
			m_insertTime = insertTime;
		}

		public float ElapsedSec
		{
			get { return m_elapsedSec; }
		}

		public bool TimeOver
		{
			// An option with a RemainSec of 0 is over as soon as it is added, since its elapsed
			// time starts at 0.
			get { return m_elapsedSec >= m_timeOptionInfo.RemainSec; }
		}

		float RemainSec
		{
			get { return m_timeOptionInfo.RemainSec - m_elapsedSec; }
		}

		int RemainMin
		{
			get { return Mathf.FloorToInt(RemainSec / 60); }
		}

		int RemainHour
		{
			get { return RemainMin / 60; }
		}

		public void GetRemainTime(out int remainHour, out int remainMin, out int remainSec)
		{
			// Takes RemainSec 3725.4: RemainMin is 62 and RemainHour is 1; sec becomes 3725 minus
			// 3720, which is 5, and min becomes 62 minus 60, which is 2, giving 1h 2m 5s.
			remainHour = RemainHour;
			remainMin = RemainMin;
			remainSec = Mathf.FloorToInt(RemainSec);
			remainSec -= remainMin * 60;
			remainMin -= remainHour * 60;
		}

		public string TimeString
		{
			get
			{
                string timeString = string.Empty;
                int hour, min, sec;
                GetRemainTime(out hour, out min, out sec);

                // Hours and minutes are left out when zero; seconds always appear.
                if (hour > 0)
                {
                    timeString += string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.TimeSetHourMode2), hour);
                }
                if (min > 0)
                {
                    timeString += string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.TimeSetMinMode2), min);
                }
                timeString += string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.TimeSetSecMode2), sec);
			    return timeString;
			}
		}

		public void UpdateElapsedSec(float curTime)
		{
			// Sets rather than adds, so repeated calls with the same curTime give the same value.
			m_elapsedSec = curTime - m_insertTime;
		}
	}

    public int TimeOptionCount
    {
        get { return m_timeOptions.Count; }
    }

    public TimeOption GetTimeOption(int index)
    {
        return m_timeOptions[index];
    }

	public TimeOption GetHallOfFameTimeOption()
	{
		// First LeagueRanker-stamped option, or null when there is none.
		var option = m_timeOptions.FirstOrDefault(t => t.m_timeOptionInfo.TimeOptionStamp == TimeOptionStamp.LeagueRanker);
		return option;
	}

	public bool IsHaveSameTimeOption(OptionType type, TimeOptionStamp stamp, int val)
	{
		for (int i = 0; i < m_timeOptions.Count; ++i)
		{
			TimeOptionInfo optionInfo = m_timeOptions[i].m_timeOptionInfo;
			// True only when type, stamp and value all match one entry.
			if (optionInfo.OptionType == type &&
				optionInfo.TimeOptionStamp == stamp && optionInfo.OptionValue == val)
			{
				return true;
			}
		}
		return false;
	}

	public int GetHaveSameOptionTypeValue(OptionType type, TimeOptionStamp stamp)
	{
		for (int i = 0; i < m_timeOptions.Count; ++i)
		{
			TimeOptionInfo optionInfo = m_timeOptions[i].m_timeOptionInfo;
			if (optionInfo.OptionType == type &&
				optionInfo.TimeOptionStamp == stamp)
			{
				// Value of the first entry that matches type and stamp; -1 when none match.
				return optionInfo.OptionValue;
			}
		}

		return -1;
	}

    public void ReplaceAll(TimeOptionInfo[] timeOptionInfos)
	{
		RemoveAll();
        AddRange(timeOptionInfos);
	}

	public void AddRange(TimeOptionInfo[] timeOptionInfos)
	{
        if (timeOptionInfos == null)
            return;

		// One timestamp for the whole batch, so options added together expire in RemainSec order.
		float curTime = Time.realtimeSinceStartup;
        for (int i = 0; i < timeOptionInfos.Length; ++i)
		{
            Add(timeOptionInfos[i], curTime);
		}
	}

	void Add(TimeOptionInfo timeOptionInfo, float curTime)
	{
		Util.EditorDebugModeLog(string.Format("TimeOption Add {0} Value {1} RemainSec {2}",
			timeOptionInfo.OptionType, timeOptionInfo.OptionValue, timeOptionInfo.RemainSec));
		TimeOption timeOption = new TimeOption(timeOptionInfo, curTime);
		// insertTime equals curTime, so elapsed time starts at 0.
		timeOption.UpdateElapsedSec(curTime);

		if (timeOptionInfo.TimeOptionStamp == TimeOptionStamp.Event)
		{
			// Event options are unique per OptionType: a new one takes the old one's slot, keeping
			// list order, instead of being appended.
			int index = m_timeOptions.FindIndex(t =>
				t.m_timeOptionInfo.TimeOptionStamp == TimeOptionStamp.Event
				&& t.m_timeOptionInfo.OptionType == timeOptionInfo.OptionType);
			if (index > -1)
				m_timeOptions[index] = timeOption;
			else
				m_timeOptions.Add(timeOption);
		}
		else
		{
			m_timeOptions.Add(timeOption);
		}
	}

	void RemoveAll()
	{
        m_timeOptions.Clear();
	}

	public void RemoveAt(int index)
	{
        // The index must match the wrapper list's index for the same option.
        m_timeOptions.RemoveAt(index);
	}

    readonly List<TimeOption> m_timeOptions = new List<TimeOption>();
}
