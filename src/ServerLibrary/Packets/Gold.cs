/*
 * Wraps a long gold amount as a value type with addition, subtraction, percentage, ordering and
 * value equality; Zero is a shared static instance.
 */
namespace ServerLibrary.Packets
{
	public struct Gold
	{
		public long m_value;

		public Gold(long value)
		{
			m_value = value;
		}

		public long RawValue { get { return m_value; } }

		public static Gold Zero = new Gold(0);

		/// <summary>
		/// percent of this amount, rounded down: 40 of 500 is 200.
		/// </summary>
		public Gold Percent(int percent)
		{
			// Multiplies before dividing, so the amount times percent must fit in a long; 7 at 50
			// gives 350 / 100 = 3.
			return new Gold(m_value * percent / 100);
		}

		public static Gold operator +(Gold lhs, Gold rhs)
		{
			return new Gold(lhs.m_value + rhs.m_value);
		}

		public static Gold operator -(Gold lhs, Gold rhs)
		{
			return new Gold(lhs.m_value - rhs.m_value);
		}

		public int CompareTo(Gold other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is Gold && ((Gold)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		/// <summary>
		/// == and != compare m_value directly, matching Equals and GetHashCode.
		/// </summary>
		public static bool operator ==(Gold lhs, Gold rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(Gold lhs, Gold rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
