/*
 * Value wrapper around an int experience amount. Equality, hashing and text all come straight from
 * that int.
 */
namespace ServerLibrary.Packets
{
	public struct ItemExp
	{
		public int m_value;

		public ItemExp(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		/// <summary>
		/// Returns a negative, zero or positive number as m_value is below, equal to or above
		/// other's. ItemExp declares no interfaces, so default generic comparers cannot use this
		/// method.
		/// </summary>
		public int CompareTo(ItemExp other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		/// <summary>
		/// Returns false for null or any object that is not an ItemExp; otherwise it runs the same
		/// test as ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is ItemExp && ((ItemExp)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(ItemExp lhs, ItemExp rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(ItemExp lhs, ItemExp rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
