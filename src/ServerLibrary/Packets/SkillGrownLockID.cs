/*
 * Typed int wrapper with the same value semantics as SkillGrownID. Because it is a distinct type,
 * a lock ID cannot be passed where a different ID type is expected.
 */
namespace ServerLibrary.Packets
{
	public struct SkillGrownLockID
	{
		/// <summary>
		/// The field is public, so the value can be changed in place as well as read through
		/// RawValue.
		/// </summary>
		public int m_value;

		public SkillGrownLockID(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		public int CompareTo(SkillGrownLockID other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		/// <summary>
		/// Only another boxed SkillGrownLockID can be equal. A boxed SkillGrownID with the same
		/// number is not equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is SkillGrownLockID && ((SkillGrownLockID)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(SkillGrownLockID lhs, SkillGrownLockID rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(SkillGrownLockID lhs, SkillGrownLockID rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
