/*
 * Wraps a long user number as a value type. Equality, hashing, ordering and text all come from
 * that number, and Invalid holds -1.
 */
namespace ServerLibrary.Packets
{
	public struct UserID
	{
		public static UserID Invalid = new UserID(-1);

		public long m_id;

		public UserID(long id)
		{
			m_id = id;
		}

		public long RawValue { get { return m_id; } }

		public int CompareTo(UserID other)
		{
			return m_id.CompareTo(other.m_id);
		}

		public override int GetHashCode()
		{
			return m_id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// Only a boxed UserID with the same number matches; a plain long of equal value does
			// not.
			return obj is UserID && ((UserID)obj).m_id == m_id;
		}

		public override string ToString()
		{
			return m_id.ToString();
		}

		public static bool operator ==(UserID lhs, UserID rhs)
		{
			return lhs.m_id == rhs.m_id;
		}

		public static bool operator !=(UserID lhs, UserID rhs)
		{
			return lhs.m_id != rhs.m_id;
		}
	}
}
