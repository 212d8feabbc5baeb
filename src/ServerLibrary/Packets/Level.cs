/*
 * Value wrapper around an int level. It provides equality, all four ordering operators, an
 * explicit conversion to int, and the Invalid and Zero constants.
 */
namespace ServerLibrary.Packets
{
	public partial struct Level
	{
		/// <summary>
		/// The sentinel level is -1. default(Level) holds 0, so it equals Zero, not Invalid.
		/// </summary>
		public static Level Invalid = new Level(-1);

		public int m_value;

		public Level(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		public static Level Zero = new Level(0);

		/// <summary>
		/// The conversion is explicit, so callers must write (int)level to get the raw number.
		/// </summary>
		public static explicit operator int(Level level)
		{
			return level.m_value;
		}

		/// <summary>
		/// The ordering operators compare m_value directly, so Invalid (-1) sorts below Zero and
		/// below every non-negative level.
		/// </summary>
		public static bool operator <(Level lhs, Level rhs)
		{
			return lhs.m_value < rhs.m_value;
		}

		public static bool operator >(Level lhs, Level rhs)
		{
			return lhs.m_value > rhs.m_value;
		}

		public static bool operator <=(Level lhs, Level rhs)
		{
			return lhs.m_value <= rhs.m_value;
		}

		public static bool operator >=(Level lhs, Level rhs)
		{
			return lhs.m_value >= rhs.m_value;
		}

		public int CompareTo(Level other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		/// <summary>
		/// Returns false for null or any object that is not a Level; otherwise it runs the same
		/// test as ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is Level && ((Level)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(Level lhs, Level rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(Level lhs, Level rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
