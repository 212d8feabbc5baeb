/*
 * A value wrapper for an int repeat count; MissionSyncData carries it, and
 * MissionStoryModeInfo.SyncWith copies its RawValue into NowCount.
 */
namespace ServerLibrary.Packets
{
	public struct MissionRepeatCount
	{
		/// <summary>
		/// Unlike MapID and MapClearLevel, this type has no Invalid sentinel; a default count is
		/// simply 0.
		/// </summary>
		public int m_value;

		public MissionRepeatCount(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		/// <summary>
		/// Orders by the raw int, so a count of 2 sorts before a count of 10.
		/// </summary>
		public int CompareTo(MissionRepeatCount other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is MissionRepeatCount && ((MissionRepeatCount)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(MissionRepeatCount lhs, MissionRepeatCount rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(MissionRepeatCount lhs, MissionRepeatCount rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
