using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Guardian levels, which need the formula table.
	/// </summary>
	public partial struct Level
	{
		/// <summary>
		/// Levels past the class cap are guardian levels.
		/// </summary>
		public bool IsGuardianLevel()
		{
			return m_value > FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value;
		}

		/// <summary>
		/// The level counted from the class cap, as guardian levels are shown.
		/// </summary>
		public int GuardianValue { get { return m_value - FormulaTable.Get(FormulaDataTitle.Max_Class_Level).Value; } }

		public int DisplayValue { get { return IsGuardianLevel() ? GuardianValue : m_value; } }
	}
}
