/*
 * Holds a creature's level, experience and stat blocks. The constructor builds the three total
 * blocks over the base fields, so the bases can change later and the totals still read them. Init
 * must run before the groggy, level-up and kill-cure members do any work, since they all go
 * through the creature that Init stores. Experience gain walks the level table and changes only
 * local fields. The kill cure turns a percentage block into an hp amount and hands it to the
 * creature to apply and send.
 */
using System;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Every combat stat of one creature. Options, items and buffs add to the ValueBlocks through
	/// handles; the bases are m_offence, m_defence and m_maxHp, which the level, the creature info
	/// and the map adjustments set.
	/// </summary>
	public class CreatureStat
	{
		/// <summary>
		/// The base offence, defence and max hp that the Total blocks read. Init always overwrites
		/// m_maxHp, but it keeps an offence or defence set beforehand unless that value is zero.
		/// </summary>
		public int m_offence;
		public int m_defence;
		public int m_maxHp;

		/// <summary>
		/// Set only by Init. While it is null, MaxGroggyValue returns 0, IncreaseExpOnlyClient
		/// never levels up and KillAndCureHp does nothing.
		/// </summary>
		private CreatureScript m_creature;

		public CreatureStat()
		{
			// Each lambda captures this, so whenever a block calls it, it reads the field's
			// current value and not the value it had at construction.
			TotalOffence = new ValueBlock(() => m_offence);
			TotalDefence = new ValueBlock(() => m_defence);
			TotalMaxHp = new ValueBlock(() => m_maxHp);
		}

		public Level Level { get; private set; }
		public Exp Exp { get; private set; }

		/// <summary>Experience a monster gives when killed.</summary>
		public long RewardExp { get; set; }

		public readonly ValueBlock TotalOffence;
		public readonly ValueBlock TotalDefence;
		public readonly ValueBlock TotalMaxHp;

		// Rates: a base of 1.0.
		public readonly ValueBlock MoveSpeed = new ValueBlock(100);
		public readonly ValueBlock EtcSpeed = new ValueBlock(100);
		public readonly ValueBlock AttackSpeed = new ValueBlock(100);

		// Percent stats in 1/10000 units.
		public readonly ValueBlock AttackStabilityPercent = new ValueBlock();
		public readonly ValueBlock CriticalHitPercent = new ValueBlock();
		public readonly ValueBlock IncCriticalNormalAttackPercent = new ValueBlock();
		public readonly ValueBlock IncCriticalDamagePercent = new ValueBlock();
		public readonly ValueBlock CriticalResistPercent = new ValueBlock();
		public readonly ValueBlock DecCriticalDamagePercent = new ValueBlock();
		public readonly ValueBlock IncOffenceToBossPercent = new ValueBlock();
		public readonly ValueBlock IncOffenceToRaidPercent = new ValueBlock();
		public readonly ValueBlock IncDefenceToBossPercent = new ValueBlock();
		public readonly ValueBlock IncDefenceToRaidPercent = new ValueBlock();
		public readonly ValueBlock IncDamagePercent = new ValueBlock();
		public readonly ValueBlock IncSkillDamagePercent = new ValueBlock();
		public readonly ValueBlock IncSkill1DamagePercent = new ValueBlock();
		public readonly ValueBlock IncSkill2DamagePercent = new ValueBlock();
		public readonly ValueBlock IncShortDamagePercent = new ValueBlock();
		public readonly ValueBlock IncLongDamagePercent = new ValueBlock();
		public readonly ValueBlock IncCounterDamagePercent = new ValueBlock();
		public readonly ValueBlock IncGroggyDamagePercent = new ValueBlock();
		public readonly ValueBlock IncEtcDamagePercent = new ValueBlock();
		public readonly ValueBlock DecDamagePercent = new ValueBlock();
		public readonly ValueBlock DecShortDamagePercent = new ValueBlock();
		public readonly ValueBlock DecLongDamagePercent = new ValueBlock();
		public readonly ValueBlock IncHitRatePercent = new ValueBlock();
		public readonly ValueBlock AvoidPercent = new ValueBlock();
		public readonly ValueBlock AvoidShortPercent = new ValueBlock();
		public readonly ValueBlock AvoidLongPercent = new ValueBlock();
		public readonly ValueBlock ReflectPercent = new ValueBlock();
		public readonly ValueBlock ReflectShortPercent = new ValueBlock();
		public readonly ValueBlock ReflectLongPercent = new ValueBlock();
		public readonly ValueBlock DecCooltimePercent = new ValueBlock();
		public readonly ValueBlock DebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock PoisoningDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock FlameDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock FrostDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock FreezingDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock ElectricDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock StoneDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock CurseDebuffImmunPercent = new ValueBlock();
		public readonly ValueBlock AllDebuffDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock PoisonDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock FlameDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock FrostDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock FreezeDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock ElectricDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock StoneDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock CurseDecreaseTimePercent = new ValueBlock();
		public readonly ValueBlock IncGroggyPercent = new ValueBlock();
		public readonly ValueBlock IncGroggyDownPercent = new ValueBlock();
		public readonly ValueBlock IncGroggyTimePercent = new ValueBlock();
		public readonly ValueBlock IncGroggyDownTimePercent = new ValueBlock();
		public readonly ValueBlock GroggyCancelPercent = new ValueBlock();
		public readonly ValueBlock KnockdownStandImmediatePercent = new ValueBlock();
		public readonly ValueBlock IncHpPerHitPercent = new ValueBlock();
		public readonly ValueBlock IncHpPerHitDamagePercent = new ValueBlock();
		public readonly ValueBlock IncHpPerGroggyHitPercent = new ValueBlock();
		public readonly ValueBlock IncHpPerCounterPercent = new ValueBlock();
		public readonly ValueBlock IncHpPerKillPercent = new ValueBlock();
		public readonly ValueBlock IncHpPerSecPercent = new ValueBlock();
		public readonly ValueBlock PotionIncHpPerSecPercent = new ValueBlock();
		public readonly ValueBlock PotionBoostPercent = new ValueBlock();
		public readonly ValueBlock GoldToHpPercent = new ValueBlock();
		public readonly ValueBlock IncExpPercent = new ValueBlock();
		public readonly ValueBlock IncGoldPercent = new ValueBlock();
		public readonly ValueBlock ComboKillExtraExpPercent = new ValueBlock();
		public readonly ValueBlock MassacreExtraExpPercent = new ValueBlock();
		public readonly ValueBlock SmashExtraGoldPercent = new ValueBlock();
		public readonly ValueBlock AnnihilateExtraGoldPercent = new ValueBlock();
		public readonly ValueBlock SemiBossKillExtraGoldProbabilityPercent = new ValueBlock();
		public readonly ValueBlock BossAttackDamageReductionProbabilityPercent = new ValueBlock();
		public readonly ValueBlock IncAppearRidablePercent = new ValueBlock();
		public readonly ValueBlock IncSpecialRunePercent = new ValueBlock();
		public readonly ValueBlock ReduceAggroPercent = new ValueBlock();
		public readonly ValueBlock ReviveChancePercent = new ValueBlock();
		public readonly ValueBlock ReviveRecoveryPercent = new ValueBlock();
		public readonly ValueBlock ReduceCommandSkillCooltimeOnHitPercent = new ValueBlock();
		public readonly ValueBlock IncSupportSoldierMaxHpPercent = new ValueBlock();
		public readonly ValueBlock IncSupportSoldierOffencePercent = new ValueBlock();
		public readonly ValueBlock IncSupportSoldierDefencePercent = new ValueBlock();
		public readonly ValueBlock IncSupportSoldierAttackSpeedPercent = new ValueBlock();

		// Plain amounts.
		public readonly ValueBlock AdditionalDealRadius = new ValueBlock();
		public readonly ValueBlock ChangeStickToMulti = new ValueBlock();
		public readonly ValueBlock IncComboDuration = new ValueBlock();
		public readonly ValueBlock IncCoolTimeSec = new ValueBlock();
		public readonly ValueBlock IncSkill1CoolTimeSec = new ValueBlock();
		public readonly ValueBlock IncSkill2CoolTimeSec = new ValueBlock();
		public readonly ValueBlock IncCommandSkillCoolTimeSec = new ValueBlock();
		public readonly ValueBlock IncHpPerHit = new ValueBlock();
		public readonly ValueBlock IncHpPerSec = new ValueBlock();
		public readonly ValueBlock PotionIncHpPerSec = new ValueBlock();
		public readonly ValueBlock IncKnockdownTime = new ValueBlock();
		public readonly ValueBlock IncUsableHpPotionCount = new ValueBlock();
		public readonly ValueBlock IncUsableSpecialPotionCount = new ValueBlock();
		public readonly ValueBlock ReduceSkillCoolTimePerKill = new ValueBlock();
		public readonly ValueBlock ReduceSkillCoolTimePerKillSemiBoss = new ValueBlock();
		public readonly ValueBlock ReduceCommandSkillCoolTimePerKill = new ValueBlock();

		/// <summary>
		/// Offence with every source added through handles, read from the block as an integer;
		/// FinalDefenceValue does the same for defence.
		/// </summary>
		public int FinalOffenceValue
		{
			get { return TotalOffence.Int; }
		}

		public int FinalDefenceValue
		{
			get { return TotalDefence.Int; }
		}

		/// <summary>Attack stability kept within 0..10000.</summary>
		public int LimitedAttackStabilityPercent
		{
			// Clamps the raw sum before the cast. A raw 12500 gives 10000 and a raw -300 gives 0,
			// so callers always get a value within the 1/10000 scale.
			get { return (int)Math.Max(0, Math.Min(10000, AttackStabilityPercent.Raw)); }
		}

		/// <summary>The groggy gauge size of the creature.</summary>
		public int MaxGroggyValue
		{
			get { return m_creature == null ? 0 : m_creature.MaxGroggyValue; }
		}

		/// <summary>
		/// Sets level and experience; the max hp base comes from the creature's info when it has
		/// one.
		/// </summary>
		public void Init(CreatureScript creature, Level level, Exp exp)
		{
			m_creature = creature;
			Level = level;
			Exp = exp;
			// creature must not be null, because it is dereferenced here. The info's MaxHp wins
			// only when it is positive: if the info is missing or its MaxHp is 0, the base comes
			// from creature.m_maxHp.
			m_maxHp = creature.CreatureInfo != null && creature.CreatureInfo.MaxHp > 0 ? creature.CreatureInfo.MaxHp : creature.m_maxHp;
			// A zero offence is read as unset, so a value assigned before Init is kept, and a zero
			// one is replaced by the creature's own.
			if (m_offence == 0)
				m_offence = creature.m_offence;
			if (m_defence == 0)
				m_defence = creature.m_defence;
		}

		/// <summary>
		/// Replaces level and experience exactly as given, with no level-table check and no
		/// carry-over, unlike IncreaseExpOnlyClient.
		/// </summary>
		public void DecideLevelAndExp(Level level, Exp experience)
		{
			Level = level;
			Exp = experience;
		}

		/// <summary>
		/// Adds experience on this client only; returns true when it raised the level. The level
		/// table gives the experience each level needs.
		/// </summary>
		public bool IncreaseExpOnlyClient(Exp exp)
		{
			// Only the local fields change here; nothing is sent.
			Exp = new Exp(Exp.m_value + exp.m_value);
			bool increased = false;
			LevelTable.Stat stat;
			// Loops so that one large gain can raise several levels, carrying the remainder.
			// Example: at level 1 needing 100, then level 2 needing 150, with 80 held plus 200
			// gained: 280 becomes 180 at level 2, then 30 at level 3, and the loop stops because
			// 30 < the next need. The loop also stops when there is no creature, no table entry
			// for the class and level, or a NextLevelExp of 0 or less.
			while (m_creature != null && LevelTable.TryGetStat(m_creature.ClassID, Level, out stat)
				&& stat.NextLevelExp.RawValue > 0 && Exp.m_value >= stat.NextLevelExp.RawValue)
			{
				Exp = new Exp(Exp.m_value - stat.NextLevelExp.RawValue);
				Level = new Level(Level.RawValue + 1);
				increased = true;
			}
			return increased;
		}

		/// <summary>Cures the kill bonus: IncHpPerKillPercent of the total max hp.</summary>
		public void KillAndCureHp()
		{
			if (m_creature == null)
				return;
			// The cure is a share of the total max hp, not the base, so max hp added through
			// handles raises it. A zero or negative result sends nothing.
			int cure = IncHpPerKillPercent.RateInt(TotalMaxHp.Int);
			if (cure > 0)
				m_creature.CureHpAndSendPacket(cure, true);
		}
	}
}
