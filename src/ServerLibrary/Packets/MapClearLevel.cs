/*
 * A value wrapper for a signed byte level; equality, hashing, ordering and text all come from the
 * wrapped sbyte, so two levels holding the same number are interchangeable.
 */
namespace ServerLibrary.Packets
{
	public struct MapClearLevel
	{
		/// <summary>
		/// Sentinel of -1. A default MapClearLevel holds 0, so it is not equal to Invalid.
		/// </summary>
		public static MapClearLevel Invalid = new MapClearLevel(-1);

		public sbyte m_value;

		public MapClearLevel(sbyte value)
		{
			m_value = value;
		}

		public sbyte RawValue { get { return m_value; } }

		/// <summary>
		/// Orders by the raw sbyte, so Invalid (-1) sorts before level 0, and level 0 sorts before
		/// level 5.
		/// </summary>
		public int CompareTo(MapClearLevel other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is MapClearLevel && ((MapClearLevel)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(MapClearLevel lhs, MapClearLevel rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(MapClearLevel lhs, MapClearLevel rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
