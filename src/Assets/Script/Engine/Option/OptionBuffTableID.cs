namespace Assets.Script.Engine.Option
{
	/// <summary>Id of an option buff: the buff type it gives under its condition.</summary>
	public struct OptionBuffTableID
	{
		public int m_id;

		public OptionBuffTableID(int id)
		{
			m_id = id;
		}

		public BuffTypeID BuffTypeID
		{
			get { return new BuffTypeID(m_id); }
		}
	}
}
