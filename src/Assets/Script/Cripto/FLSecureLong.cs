namespace Assets.Script.Cripto
{
	/// <summary>A long kept for the battle record (gold won, experience, time).</summary>
	public struct FLSecureLong
	{
		private long m_value;

		public FLSecureLong(long value)
		{
			m_value = value;
		}

		public long Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}
}
