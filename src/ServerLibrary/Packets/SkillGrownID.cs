/*
 * Typed wrapper around an int ID. Equality, hashing, ordering and text form all come from the
 * wrapped m_value, so two instances that hold the same number behave as the same ID.
 */
namespace ServerLibrary.Packets
{
	public struct SkillGrownID
	{
		public int m_value;

		public SkillGrownID(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		/// <summary>
		/// A plain method: the struct declares no IComparable, so any sorting code has to call it
		/// explicitly.
		/// </summary>
		public int CompareTo(SkillGrownID other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		/// <summary>
		/// Returns false for null or for any other type, including a boxed int that holds the same
		/// number.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is SkillGrownID && ((SkillGrownID)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(SkillGrownID lhs, SkillGrownID rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(SkillGrownID lhs, SkillGrownID rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
