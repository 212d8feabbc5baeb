using System.Collections.Generic;

namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// The option buffs of one creature. ApplyFrom fires the ones of a condition meant for the
	/// creature itself (or its side), ApplyTo the ones meant for the other creature of the event.
	/// While starting, the ApplyAfterStart buffs wait until StealBuffFrom takes them over.
	/// </summary>
	public class OptionBuffContainer
	{
		private readonly CreatureScript m_creature;
		private readonly List<OptionBuff> m_optionBuffs = new List<OptionBuff>();
		private bool m_starting;

		public OptionBuffContainer(CreatureScript creature)
		{
			m_creature = creature;
		}

		public void Add(OptionBuffTableID id)
		{
			m_optionBuffs.Add(new OptionBuff(id));
		}

		public void Remove(OptionBuffTableID id)
		{
			int index = m_optionBuffs.FindIndex(optionBuff => optionBuff.ID.m_id == id.m_id);
			if (index >= 0)
				m_optionBuffs.RemoveAt(index);
		}

		public void StartApply(bool starting)
		{
			m_starting = starting;
		}

		/// <summary>Fires the buffs of a condition on the creature itself now.</summary>
		public void StealBuffFrom(OptionBuff.ApplyCondition condition)
		{
			foreach (BuffData data in Matching(condition))
				BuffApplyer.ApplyFrom(data.TypeID, data.m_optionLevel, data.m_optionProbabilityPerTT, BuffTarget.From, BuffTargetMaskValue.None, 0f, m_creature, 0, false);
		}

		/// <summary>Both sides of an event: the creature's own buffs and the ones for the other creature.</summary>
		public void Apply(OptionBuff.ApplyCondition condition, CreatureScript other, int damage = 0, bool isLaunchedForEachClient = false)
		{
			ApplyFrom(condition, damage, isLaunchedForEachClient);
			if (!Util.IsNull(other))
				ApplyTo(condition, other, damage, isLaunchedForEachClient);
		}

		public void ApplyFrom(OptionBuff.ApplyCondition condition, int damage, bool isLaunchedForEachClient = false)
		{
			if (m_starting && condition == OptionBuff.ApplyCondition.ApplyAfterStart)
				return;
			foreach (BuffData data in Matching(condition))
			{
				if (data.m_optionTarget == BuffTarget.To)
					continue;
				BuffApplyer.ApplyFrom(data.TypeID, data.m_optionLevel, data.m_optionProbabilityPerTT, data.m_optionTarget, BuffTargetMaskValue.None, 0f, m_creature, damage, isLaunchedForEachClient);
			}
		}

		public void ApplyTo(OptionBuff.ApplyCondition condition, CreatureScript target, int damage, bool isLaunchedForEachClient = false)
		{
			foreach (BuffData data in Matching(condition))
			{
				if (data.m_optionTarget != BuffTarget.To)
					continue;
				BuffApplyer.ApplyTo(data.TypeID, data.m_optionLevel, data.m_optionProbabilityPerTT, BuffTarget.To, BuffTargetMaskValue.None, m_creature, target, damage, isLaunchedForEachClient);
			}
		}

		private List<BuffData> Matching(OptionBuff.ApplyCondition condition)
		{
			var result = new List<BuffData>();
			foreach (OptionBuff optionBuff in m_optionBuffs)
			{
				BuffData data = optionBuff.Data;
				if (data != null && data.m_optionCondition == condition)
					result.Add(data);
			}
			return result;
		}
	}
}
