/*
 * A value wrapper for an int map identifier; equality, hashing, ordering and ToString all use the
 * wrapped int.
 */
namespace ServerLibrary.Packets
{
	public struct MapID
	{
		/// <summary>
		/// Sentinel of -1. A default MapID holds 0, which is not Invalid and compares as a real ID.
		/// </summary>
		public static MapID Invalid = new MapID(-1);

		public int m_value;

		public MapID(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		/// <summary>
		/// Parses decimal text with int.Parse, so "12" gives MapID 12; text that is not a number,
		/// or out of int range, throws just as int.Parse does.
		/// </summary>
		public static MapID Parse(string s)
		{
			return new MapID(int.Parse(s));
		}

		public int CompareTo(MapID other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is MapID && ((MapID)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(MapID lhs, MapID rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(MapID lhs, MapID rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
