using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The running cooldowns of the player's skill buttons. A button cools for its total cool
	/// time, plus the creature's added seconds, less its cooldown decrease percent; a button that
	/// allows streaks can be used that many times before it cools.
	/// </summary>
	public class CooltimeManager
	{
		private class Cooling
		{
			public float Total;
			public float Remain;
			public int Streak;
		}

		private readonly CoolTime m_coolTime;
		private readonly CreatureStat m_stat;
		private readonly Dictionary<CombatButtonType, Cooling> m_coolings = new Dictionary<CombatButtonType, Cooling>();

		public CooltimeManager(CoolTime coolTime, CreatureStat stat)
		{
			m_coolTime = coolTime;
			m_stat = stat;
		}

		/// <summary>The cooldown a button starts with now, in seconds.</summary>
		public float GetCoolTime(CombatButtonType buttonType)
		{
			CoolTime.Entry entry = m_coolTime.Get(buttonType);
			if (entry == null)
				return 0f;
			float seconds = entry.TotalCoolTime.Float + m_stat.IncCoolTimeSec.Float;
			if (buttonType == CombatButtonType.Skill1)
				seconds += m_stat.IncSkill1CoolTimeSec.Float;
			else if (buttonType == CombatButtonType.Skill2)
				seconds += m_stat.IncSkill2CoolTimeSec.Float;
			else if (buttonType == CombatButtonType.Command)
				seconds += m_stat.IncCommandSkillCoolTimeSec.Float;
			return Mathf.Max(0f, seconds * (100f - m_stat.DecCooltimePercent.Float) / 100f);
		}

		public float GetRemainTime(CombatButtonType buttonType)
		{
			Cooling cooling;
			return m_coolings.TryGetValue(buttonType, out cooling) ? Mathf.Max(0f, cooling.Remain) : 0f;
		}

		public bool IsCooling(CombatButtonType buttonType)
		{
			Cooling cooling;
			if (!m_coolings.TryGetValue(buttonType, out cooling) || cooling.Remain <= 0f)
				return false;
			CoolTime.Entry entry = m_coolTime.Get(buttonType);
			return entry == null || cooling.Streak >= entry.MaxStreakCount;
		}

		public void StartCooling(CombatButtonType buttonType)
		{
			if (m_coolTime.Get(buttonType) == null)
				return;
			Cooling cooling;
			if (!m_coolings.TryGetValue(buttonType, out cooling))
				m_coolings.Add(buttonType, cooling = new Cooling());
			if (cooling.Remain <= 0f)
				cooling.Streak = 0;
			cooling.Streak++;
			cooling.Total = GetCoolTime(buttonType);
			cooling.Remain = cooling.Total;
		}

		public void Update(float deltaTime)
		{
			foreach (Cooling cooling in m_coolings.Values)
			{
				if (cooling.Remain > 0f)
					cooling.Remain -= deltaTime;
			}
		}

		public void DecreaseCoolingTime(CombatButtonType buttonType, float seconds)
		{
			Cooling cooling;
			if (m_coolings.TryGetValue(buttonType, out cooling))
				cooling.Remain -= seconds;
		}

		public void DecreaseCoolingTimePercent(CombatButtonType buttonType, float percent)
		{
			Cooling cooling;
			if (m_coolings.TryGetValue(buttonType, out cooling))
				cooling.Remain -= cooling.Total * percent / 100f;
		}

		/// <summary>After a cooldown change every running cooldown takes the new length, its remaining time scaled by rate.</summary>
		public void RefreshCoolAndCoolingTime(float remainRate)
		{
			foreach (CombatButtonType buttonType in new List<CombatButtonType>(m_coolings.Keys))
				RefreshCoolAndCoolingTime(buttonType, remainRate);
		}

		public void RefreshCoolAndCoolingTime(CombatButtonType buttonType, float remainRate)
		{
			Cooling cooling;
			if (!m_coolings.TryGetValue(buttonType, out cooling))
				return;
			float total = GetCoolTime(buttonType);
			cooling.Remain = cooling.Total > 0f ? cooling.Remain / cooling.Total * total * remainRate : 0f;
			cooling.Total = total;
		}

		public void Clear()
		{
			m_coolings.Clear();
		}
	}
}
