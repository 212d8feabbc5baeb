/*
 * Wraps an int gem amount as a value type with subtraction, ordering and value equality.
 */
namespace ServerLibrary.Packets
{
	public struct Gem
	{
		public int m_value;

		public Gem(int value)
		{
			m_value = value;
		}

		public int RawValue { get { return m_value; } }

		public int CompareTo(Gem other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		/// <summary>
		/// Matches only another boxed Gem with the same m_value, agreeing with ==, != and
		/// GetHashCode, which use the same field.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is Gem && ((Gem)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static Gem operator -(Gem lhs, Gem rhs)
		{
			return new Gem(lhs.m_value - rhs.m_value);
		}

		public static bool operator ==(Gem lhs, Gem rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(Gem lhs, Gem rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
