/*
 * Wraps an int guild level. Comparison, hashing, equality and ToString use m_id, while
 * ToGuildGradeString looks the level up in GuildLevelTable.
 */
namespace ServerLibrary.Packets
{
	public struct GuildLevel
	{
		public int m_id;

		public GuildLevel(int id)
		{
			m_id = id;
		}

		public int RawValue { get { return m_id; } }

		/// <summary>The grade that GuildLevelTable gives the level; empty for a level it lacks.</summary>
		public string ToGuildGradeString()
		{
			GuildLevelTable.GuildLevelInfo info = GuildLevelTable.GetGuildLevelInfo(this);
			// Guards the Grade read for the case where GetGuildLevelInfo returns null.
			return info != null ? info.Grade : string.Empty;
		}

		public int CompareTo(GuildLevel other)
		{
			return m_id.CompareTo(other.m_id);
		}

		public override int GetHashCode()
		{
			return m_id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// new GuildLevel(3).Equals(3) is false, because 3 boxes as an int, not as a
			// GuildLevel.
			return obj is GuildLevel && ((GuildLevel)obj).m_id == m_id;
		}

		public override string ToString()
		{
			return m_id.ToString();
		}

		public static bool operator ==(GuildLevel lhs, GuildLevel rhs)
		{
			return lhs.m_id == rhs.m_id;
		}

		public static bool operator !=(GuildLevel lhs, GuildLevel rhs)
		{
			return lhs.m_id != rhs.m_id;
		}
	}
}
