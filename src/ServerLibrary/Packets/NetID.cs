/*
 * Wraps an int network identifier, and comparison, hashing, printing and equality all use only
 * that int.
 */
namespace ServerLibrary.Packets
{
	public struct NetID
	{
		/// <summary>
		/// Invalid holds -1, while default(NetID) holds 0, so a NetID field left unset does not
		/// equal Invalid.
		/// </summary>
		public static NetID Invalid = new NetID(-1);

		public int m_id;

		public NetID(int id)
		{
			m_id = id;
		}

		public int RawValue { get { return m_id; } }

		public int CompareTo(NetID other)
		{
			return m_id.CompareTo(other.m_id);
		}

		public override int GetHashCode()
		{
			return m_id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is NetID && ((NetID)obj).m_id == m_id;
		}

		public override string ToString()
		{
			return m_id.ToString();
		}

		/// <summary>
		/// Compares raw ids the same way Equals and GetHashCode do, so == and dictionary lookups
		/// agree.
		/// </summary>
		public static bool operator ==(NetID lhs, NetID rhs)
		{
			return lhs.m_id == rhs.m_id;
		}

		public static bool operator !=(NetID lhs, NetID rhs)
		{
			return lhs.m_id != rhs.m_id;
		}
	}
}
