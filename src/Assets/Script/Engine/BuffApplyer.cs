using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Puts a buff on the creatures a buff target names: the one hit (To), the giver (From), or
	/// everyone of the giver's or the other side within a range. Between CombinateStart and
	/// CombinateEnd each creature takes a buff type at most once, however many deals give it.
	/// </summary>
	public static class BuffApplyer
	{
		private static int s_combinateDepth;
		private static readonly HashSet<KeyValuePair<int, int>> s_applied = new HashSet<KeyValuePair<int, int>>();

		public static void CombinateStart()
		{
			if (s_combinateDepth++ == 0)
				s_applied.Clear();
		}

		public static void CombinateEnd()
		{
			if (s_combinateDepth > 0 && --s_combinateDepth == 0)
				s_applied.Clear();
		}

		/// <summary>A buff given by a hit on target.</summary>
		public static void ApplyTo(BuffTypeID typeID, int level, int probabilityPerTT, BuffTarget buffTarget, BuffTargetMask mask,
			CreatureScript attacker, CreatureScript target, int seedDamage, bool isLaunchedForEachClient)
		{
			if (typeID.m_value <= 0 || Util.IsNull(attacker))
				return;
			switch (buffTarget)
			{
				case BuffTarget.To:
					Apply(typeID, level, probabilityPerTT, mask, attacker, target, seedDamage, isLaunchedForEachClient);
					break;
				case BuffTarget.From:
					Apply(typeID, level, probabilityPerTT, mask, attacker, attacker, seedDamage, isLaunchedForEachClient);
					break;
				default:
					ApplyFrom(typeID, level, probabilityPerTT, buffTarget, mask, 0f, attacker, seedDamage, isLaunchedForEachClient);
					break;
			}
		}

		/// <summary>A buff given by the giver itself, to itself or to a side around it.</summary>
		public static void ApplyFrom(BuffTypeID typeID, int level, int probabilityPerTT, BuffTarget buffTarget, BuffTargetMask mask,
			float range, CreatureScript from, int seedDamage, bool isLaunchedForEachClient)
		{
			if (typeID.m_value <= 0 || Util.IsNull(from))
				return;
			if (buffTarget == BuffTarget.From || buffTarget == BuffTarget.To)
			{
				Apply(typeID, level, probabilityPerTT, mask, from, from, seedDamage, isLaunchedForEachClient);
				return;
			}
			if (Engine.Instance.CreatureRepository == null)
				return;
			foreach (CreatureScript creature in Engine.Instance.CreatureRepository.Targets)
			{
				if (Util.IsNull(creature) || creature.IsDead)
					continue;
				bool enemy = from.IsEnemy(creature);
				if (buffTarget == BuffTarget.ThisSideFrom && enemy)
					continue;
				if (buffTarget == BuffTarget.OtherSideFrom && !enemy)
					continue;
				if (range > 0f && (creature.Position - from.Position).magnitude > range)
					continue;
				Apply(typeID, level, probabilityPerTT, mask, from, creature, seedDamage, isLaunchedForEachClient);
			}
		}

		private static void Apply(BuffTypeID typeID, int level, int probabilityPerTT, BuffTargetMask mask,
			CreatureScript origin, CreatureScript target, int seedDamage, bool isLaunchedForEachClient)
		{
			if (Util.IsNull(target) || !MaskAllows(mask, target.CreatureType))
				return;
			// Only the client that drives the creature applies buffs to it, unless every client runs this.
			if (!isLaunchedForEachClient && !target.IsUnderMyControl)
				return;
			if (s_combinateDepth > 0 && !s_applied.Add(new KeyValuePair<int, int>(target.GetInstanceID(), typeID.m_value)))
				return;
			target.BuffManager.ApplyBuff(typeID, level, probabilityPerTT, 0, origin, seedDamage, isLaunchedForEachClient);
		}

		/// <summary>A zero mask allows everyone.</summary>
		private static bool MaskAllows(BuffTargetMask mask, CreatureType creatureType)
		{
			if (mask == BuffTargetMaskValue.None)
				return true;
			switch (creatureType)
			{
				case CreatureType.Player:
				case CreatureType.Friend:
					return (mask & BuffTargetMask.Player) != 0;
				case CreatureType.Monster:
					return (mask & BuffTargetMask.Monster) != 0;
				case CreatureType.SemiBossMonster:
					return (mask & BuffTargetMask.SemiBossMonster) != 0;
				case CreatureType.BossMonster:
					return (mask & BuffTargetMask.BossMonster) != 0;
				case CreatureType.RaidBossMonster:
					return (mask & BuffTargetMask.RaidBossMonster) != 0;
				case CreatureType.ChapterBossMonster:
					return (mask & BuffTargetMask.ChapterBossMonster) != 0;
				default:
					return (mask & BuffTargetMask.Monster) != 0;
			}
		}
	}
}
