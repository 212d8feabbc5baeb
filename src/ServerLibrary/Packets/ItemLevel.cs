/*
 * Value wrapper around a signed-byte item level. It provides value equality, a comparison method
 * and an Invalid sentinel.
 */
namespace ServerLibrary.Packets
{
	public struct ItemLevel
	{
		/// <summary>
		/// The sentinel level is -1, while default(ItemLevel) holds 0. An unset field therefore
		/// does not equal Invalid.
		/// </summary>
		public static ItemLevel Invalid = new ItemLevel(-1);

		public sbyte m_value;

		/// <summary>
		/// Takes an sbyte, so valid levels run from -128 to 127.
		/// </summary>
		public ItemLevel(sbyte value)
		{
			m_value = value;
		}

		public sbyte RawValue { get { return m_value; } }

		public int CompareTo(ItemLevel other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is ItemLevel && ((ItemLevel)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(ItemLevel lhs, ItemLevel rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(ItemLevel lhs, ItemLevel rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
