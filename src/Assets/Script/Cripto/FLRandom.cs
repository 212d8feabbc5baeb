namespace Assets.Script.Cripto
{
	/// <summary>A fast random number source (xorshift) for the secure memory's keys.</summary>
	public class FLRandom
	{
		private uint m_state;

		public FLRandom()
		{
			Srand((uint)System.Environment.TickCount);
		}

		public void Srand(uint seed)
		{
			m_state = seed != 0 ? seed : 0x9E3779B9u;
		}

		public uint Next()
		{
			m_state ^= m_state << 13;
			m_state ^= m_state >> 17;
			m_state ^= m_state << 5;
			return m_state;
		}
	}
}
