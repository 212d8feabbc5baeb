/*
 * Int wrapper for class ids that compares, hashes and orders by the wrapped number; Invalid holds
 * -1.
 */
namespace ServerLibrary.Packets
{
	public struct ClassID
	{
		public static ClassID Invalid = new ClassID(-1);

		public int m_id;

		public ClassID(int id)
		{
			m_id = id;
		}

		public int RawValue { get { return m_id; } }

		public int CompareTo(ClassID other)
		{
			return m_id.CompareTo(other.m_id);
		}

		public override int GetHashCode()
		{
			return m_id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// Boxed values of any other type, and null, compare unequal.
			return obj is ClassID && ((ClassID)obj).m_id == m_id;
		}

		public override string ToString()
		{
			return m_id.ToString();
		}

		public static bool operator ==(ClassID lhs, ClassID rhs)
		{
			return lhs.m_id == rhs.m_id;
		}

		public static bool operator !=(ClassID lhs, ClassID rhs)
		{
			return lhs.m_id != rhs.m_id;
		}
	}
}
