namespace Assets.Script.Engine
{
	/// <summary>
	/// Hit points of a creature, never below zero.
	/// </summary>
	public struct Hp
	{
		private int m_value;

		public Hp(int value)
		{
			m_value = value < 0 ? 0 : value;
		}

		public int RawValue
		{
			get { return m_value; }
		}

		public bool IsZero()
		{
			return m_value <= 0;
		}

		/// <summary>
		/// Clamps the value into 0..maxHp.
		/// </summary>
		public void Check(int maxHp)
		{
			if (m_value > maxHp)
				m_value = maxHp;
			if (m_value < 0)
				m_value = 0;
		}

		public static bool operator <(Hp left, Hp right) { return left.m_value < right.m_value; }
		public static bool operator >(Hp left, Hp right) { return left.m_value > right.m_value; }

		public override string ToString()
		{
			return m_value.ToString();
		}
	}
}
