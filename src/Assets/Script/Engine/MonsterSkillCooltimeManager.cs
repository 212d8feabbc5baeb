/*
 * Keeps one remaining cooldown per skill index, all with the same length. StartCooling resets a
 * skill to that length, Update counts every entry down each frame, and IsCooling is true while the
 * entry is above zero.
 */
using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>The cooldowns of a monster's skills, by skill index.</summary>
	public class MonsterSkillCooltimeManager
	{
		private readonly Dictionary<int, float> m_remain = new Dictionary<int, float>();
		private readonly float m_coolTime;

		public MonsterSkillCooltimeManager(float coolTime)
		{
			m_coolTime = coolTime;
		}

		public void StartCooling(int skillIndex)
		{
			if (skillIndex >= 0)
				m_remain[skillIndex] = m_coolTime;
		}

		public bool IsCooling(int skillIndex)
		{
			float remain;
			return m_remain.TryGetValue(skillIndex, out remain) && remain > 0f;
		}

		public void Update(float deltaTime)
		{
			// The keys are copied first so the loop can write values without enumerating the
			// dictionary it changes; remaining times keep falling below zero, and entries are
			// never removed.
			foreach (int skillIndex in new List<int>(m_remain.Keys))
				m_remain[skillIndex] -= deltaTime;
		}
	}
}
