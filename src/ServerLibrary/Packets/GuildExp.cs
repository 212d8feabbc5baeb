/*
 * Wraps a long so guild experience values get their own type. Equality, hashing, ordering and
 * ToString all defer to the single m_id field.
 */
namespace ServerLibrary.Packets
{
	public struct GuildExp
	{
		public long m_id;

		public GuildExp(long id)
		{
			m_id = id;
		}

		public long RawValue { get { return m_id; } }

		public int CompareTo(GuildExp other)
		{
			return m_id.CompareTo(other.m_id);
		}

		public override int GetHashCode()
		{
			return m_id.GetHashCode();
		}

		/// <summary>
		/// A boxed long never matches here, only a boxed GuildExp with the same m_id.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is GuildExp && ((GuildExp)obj).m_id == m_id;
		}

		public override string ToString()
		{
			return m_id.ToString();
		}

		public static bool operator ==(GuildExp lhs, GuildExp rhs)
		{
			return lhs.m_id == rhs.m_id;
		}

		public static bool operator !=(GuildExp lhs, GuildExp rhs)
		{
			return lhs.m_id != rhs.m_id;
		}
	}
}
