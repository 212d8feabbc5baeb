/*
 * Wraps a long experience amount as a value type with arithmetic, ordering and value equality;
 * Invalid holds -1 and Zero holds 0 as shared static values.
 */
namespace ServerLibrary.Packets
{
	public struct Exp
	{
		public static Exp Invalid = new Exp(-1);

		public long m_value;

		public Exp(long value)
		{
			m_value = value;
		}

		public long RawValue { get { return m_value; } }

		public static Exp Zero = new Exp(0);

		public bool IsZero { get { return m_value == 0; } }

		/// <summary>
		/// percent of this amount, rounded down: 40 of 500 is 200.
		/// </summary>
		public Exp Percent(int percent)
		{
			// The multiplication comes before the division, so the amount times percent must fit
			// in a long.
			return new Exp(m_value * percent / 100);
		}

		public static Exp operator +(Exp lhs, Exp rhs)
		{
			return new Exp(lhs.m_value + rhs.m_value);
		}

		public static Exp operator -(Exp lhs, Exp rhs)
		{
			return new Exp(lhs.m_value - rhs.m_value);
		}

		public int CompareTo(Exp other)
		{
			return m_value.CompareTo(other.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		/// <summary>
		/// Equals and == compare only m_value, and GetHashCode uses the same value, so equal
		/// amounts hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is Exp && ((Exp)obj).m_value == m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		public static bool operator ==(Exp lhs, Exp rhs)
		{
			return lhs.m_value == rhs.m_value;
		}

		public static bool operator !=(Exp lhs, Exp rhs)
		{
			return lhs.m_value != rhs.m_value;
		}
	}
}
