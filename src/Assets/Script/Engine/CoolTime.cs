using System;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The cooldowns of a class's buttons, set on its skill script: seconds each button needs
	/// before it can be used again, and how many uses in a row it allows.
	/// </summary>
	[Serializable]
	public class CoolTime
	{
		[Serializable]
		public class Entry
		{
			public float m_coolTime = 10f;
			public int MaxStreakCount = 1;
			private ValueBlock m_totalCoolTime;

			/// <summary>The cooldown in seconds with its options applied.</summary>
			public ValueBlock TotalCoolTime
			{
				get
				{
					if (m_totalCoolTime == null)
						m_totalCoolTime = new ValueBlock((long)Math.Round(m_coolTime * 100));
					return m_totalCoolTime;
				}
			}
		}

		public Entry Skill1 = new Entry();
		public Entry Skill2 = new Entry();
		public Entry CommandSkill = new Entry();

		public Entry Get(CombatButtonType buttonType)
		{
			switch (buttonType)
			{
				case CombatButtonType.Skill1: return Skill1;
				case CombatButtonType.Skill2: return Skill2;
				case CombatButtonType.Command: return CommandSkill;
				default: return null;
			}
		}
	}
}
