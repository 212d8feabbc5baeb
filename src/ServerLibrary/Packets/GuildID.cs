/*
 * Typed long identifier for guilds. Equality, hashing, CompareTo and ToString use m_id alone, so
 * two GuildIDs holding the same number are interchangeable.
 */
namespace ServerLibrary.Packets
{
	public struct GuildID
	{
		/// <summary>
		/// Any GuildID(-1) equals Invalid, but default(GuildID) holds 0 and does not.
		/// </summary>
		public static GuildID Invalid = new GuildID(-1);

		public long m_id;

		public GuildID(long id)
		{
			m_id = id;
		}

		public long RawValue { get { return m_id; } }

		public int CompareTo(GuildID other)
		{
			return m_id.CompareTo(other.m_id);
		}

		public override int GetHashCode()
		{
			return m_id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is GuildID && ((GuildID)obj).m_id == m_id;
		}

		public override string ToString()
		{
			return m_id.ToString();
		}

		public static bool operator ==(GuildID lhs, GuildID rhs)
		{
			return lhs.m_id == rhs.m_id;
		}

		public static bool operator !=(GuildID lhs, GuildID rhs)
		{
			return lhs.m_id != rhs.m_id;
		}
	}
}
