using System.Collections.Generic;
using Assets.Script.Engine.Option;

namespace Assets.Script.Engine
{
	/// <summary>
	/// One buff on one creature: its level, its remaining time, who gave it, and the option
	/// handles and locks it holds until it ends.
	/// </summary>
	public class Buff
	{
		public readonly BuffData Data;
		public readonly CreatureScript Origin;
		public int Level;
		public int Generation;
		public int SeedDamage;
		public float RemainTime;
		public float TimingElapsed;
		public int DefeatCount;
		public int AttackCount;
		public readonly List<IAttachValueHandle> Handles = new List<IAttachValueHandle>();
		public readonly List<Handle> InvincibleHandles = new List<Handle>();

		public Buff(BuffData data, CreatureScript origin, int level, int generation, int seedDamage)
		{
			Data = data;
			Origin = origin;
			Level = level;
			Generation = generation;
			SeedDamage = seedDamage;
			RemainTime = data.m_maintainTime;
		}

		public bool Timeless
		{
			get { return Data.m_maintainTime <= 0f; }
		}

		public bool Ended
		{
			get
			{
				if (!Timeless && RemainTime <= 0f)
					return true;
				if (Data.m_maxDefeatCount > 0 && DefeatCount >= Data.m_maxDefeatCount)
					return true;
				return Data.m_maxAttackCount > 0 && AttackCount >= Data.m_maxAttackCount;
			}
		}

		/// <summary>Puts the buff's options on the creature, scaled by its level (in 1/10000).</summary>
		public void Attach(CreatureScript creature)
		{
			foreach (OptionValue option in Data.m_options)
			{
				var scaled = new OptionValue(option.Type, option.FloatValue * Level / 10000f, CommonMath.ManPercentValue(option.IntValue, Level));
				IAttachValueHandle handle = OptionApply.ApplyStartOption(creature, scaled);
				if (handle != null)
					Handles.Add(handle);
			}
		}

		public void Detach(CreatureScript creature)
		{
			foreach (IAttachValueHandle handle in Handles)
				handle.Dispose();
			Handles.Clear();
			foreach (Handle handle in InvincibleHandles)
				creature.UnlockInvincible(handle);
			InvincibleHandles.Clear();
		}
	}
}
