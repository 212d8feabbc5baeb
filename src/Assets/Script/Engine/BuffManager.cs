/*
 * Holds the creature's live Buff list and drives it. ApplyBuff and ForceApplyBuff look up BuffData
 * in the engine's buff table; ForceApply then either renews a matching buff or creates, attaches
 * and toggles a new one. Update counts down remaining time, runs timing actions and ends expired
 * buffs. End is the single exit path: it detaches options, releases freeze and notifies observers.
 * The observer list is copied to an array before each notification, so an observer may add or
 * remove observers while being notified. TagOut and TagIn detach and reattach every buff's options
 * without removing any buff.
 */
using System.Collections.Generic;
using Assets.Script.Engine.Option;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The buffs on one creature. Applying rolls the probability and the debuff immunity, then
	/// renews an existing buff of the type or adds a new one; buffs give their options while they
	/// last, run their timing action (damage or healing over time) and switch on their toggles
	/// (invincibility, stun, freeze...). Observers hear of every buff that comes and goes.
	/// </summary>
	public class BuffManager : IBuffManager
	{
		/// <summary>
		/// While any handle taken through LockDebuffImmunity is held, IsImmune rejects every debuff
		/// without a roll.
		/// </summary>
		private readonly CreatureScript m_creature;
		private readonly List<Buff> m_buffs = new List<Buff>();
		private readonly Locker m_debuffImmunity = new Locker();
		private readonly List<IBuffEventObserver> m_observers = new List<IBuffEventObserver>();
		/// <summary>
		/// Guards TagOut and TagIn so options are detached or attached only once per switch.
		/// </summary>
		private bool m_taggedOut;
		/// <summary>
		/// Only stored by Hide and reported through Hidden; nothing else in this class reads it.
		/// </summary>
		private bool m_hidden;

		public BuffManager(CreatureScript creature)
		{
			m_creature = creature;
		}

		public void AddObserver(IBuffEventObserver observer)
		{
			// Duplicates are refused, so one observer hears each event only once.
			if (!m_observers.Contains(observer))
				m_observers.Add(observer);
		}

		public void RemoveObserver(IBuffEventObserver observer)
		{
			m_observers.Remove(observer);
		}

		private static BuffData GetData(BuffTypeID typeID)
		{
			// Returns null while the engine, its data manager or the buff table is not set up,
			// which makes both apply paths return false.
			if (Engine.Instance == null || Engine.Instance.DataManager == null || Engine.Instance.DataManager.m_buffTable == null)
				return null;
			return Engine.Instance.DataManager.m_buffTable.GetBuffData(typeID);
		}

		#region Queries

		/// <summary>
		/// Returns the live list itself, which apply and End change.
		/// </summary>
		public IEnumerable<Buff> Buffs
		{
			get { return m_buffs; }
		}

		private bool HasToggle(BuffToggleActionType toggle)
		{
			foreach (Buff buff in m_buffs)
				if (buff.Data.HasToggle(toggle))
					return true;
			return false;
		}

		/// <summary>
		/// True when any buff carries the Poisoning attribute, whether or not it is a debuff.
		/// </summary>
		public bool IsPoisoning
		{
			get
			{
				foreach (Buff buff in m_buffs)
					if (buff.Data.m_attribute == BuffAttribute.Poisoning)
						return true;
				return false;
			}
		}

		public bool IsInvincible
		{
			get { return HasToggle(BuffToggleActionType.Invincible) || HasToggle(BuffToggleActionType.AbsoluteInvincible); }
		}

		public bool IsImmortal
		{
			get { return HasToggle(BuffToggleActionType.Immortal); }
		}

		public bool IgnoreFalling
		{
			get { return HasToggle(BuffToggleActionType.IgnoreFalling); }
		}

		/// <summary>The attribute of the first seal (a non-debuff with an attribute) on the creature.</summary>
		public BuffAttribute SealAttribute
		{
			get
			{
				// None, Heal and Haste are all excluded, so a healing or haste buff is never
				// reported as a seal; list order decides when several seals are present.
				foreach (Buff buff in m_buffs)
					if (!buff.Data.IsDebuff && buff.Data.m_attribute != BuffAttribute.None
						&& buff.Data.m_attribute != BuffAttribute.Heal && buff.Data.m_attribute != BuffAttribute.Haste)
						return buff.Data.m_attribute;
				return BuffAttribute.None;
			}
		}

		public bool HasBuff(BuffTypeID typeID)
		{
			return Find(typeID) != null;
		}

		/// <summary>
		/// Returns 0 when no buff of the type exists; for a multi type, the first instance in the
		/// list answers.
		/// </summary>
		public float GetBuffTime(BuffTypeID typeID)
		{
			Buff buff = Find(typeID);
			return buff == null ? 0f : buff.RemainTime;
		}

		/// <summary>
		/// Matches by type ID alone, ignoring origin, so for a multi buff it finds whichever
		/// instance was added first.
		/// </summary>
		private Buff Find(BuffTypeID typeID)
		{
			foreach (Buff buff in m_buffs)
				if (buff.Data.m_buffTypeID == typeID.m_value)
					return buff;
			return null;
		}

		#endregion

		#region Apply

		/// <summary>
		/// Rolls the probability (1/10000) and, for debuffs, the creature's immunity; true when
		/// the buff was put on or renewed.
		/// </summary>
		public bool ApplyBuff(BuffTypeID typeID, int level, int probabilityPerTT, int currentGeneration, CreatureScript origin, int seedDamage = 0, bool isLaunched_ForEachClient = false)
		{
			// An unknown type ID fails before any random roll is spent.
			BuffData data = GetData(typeID);
			if (data == null)
				return false;
			// On the 1/10000 scale, a probabilityPerTT of 2500 passes roughly one roll in four.
			if (!Util.RandomSuccessMan(probabilityPerTT))
				return false;
			// Non-debuffs skip the immunity roll entirely; isLaunched_ForEachClient is not read.
			if (data.IsDebuff && IsImmune(data))
				return false;
			return ForceApply(data, level, currentGeneration, origin, seedDamage);
		}

		/// <summary>
		/// Skips both the probability and the immunity roll; only a missing BuffData makes it fail.
		/// </summary>
		public bool ForceApplyBuff(BuffTypeID typeID, int level, int currentGeneration, CreatureScript origin, int seedDamage)
		{
			BuffData data = GetData(typeID);
			return data != null && ForceApply(data, level, currentGeneration, origin, seedDamage);
		}

		private bool IsImmune(BuffData data)
		{
			// A held immunity lock, a Debuff_Immunity toggle, or a creature that refuses buffs
			// blocks a debuff outright, before any roll.
			if (m_debuffImmunity.IsLocked || HasToggle(BuffToggleActionType.Debuff_Immunity))
				return true;
			if (!m_creature.CanApplyBuff(true))
				return true;
			CreatureStat stat = m_creature.Stat;
			// The general immunity is added to the attribute's own immunity, and attributes not
			// listed add nothing. Example: 1000 general plus 1500 frost rolls 2500 against a Frost
			// debuff.
			long immunity = stat.DebuffImmunPercent.Raw;
			switch (data.m_attribute)
			{
				case BuffAttribute.Poisoning: immunity += stat.PoisoningDebuffImmunPercent.Raw; break;
				case BuffAttribute.Flame: immunity += stat.FlameDebuffImmunPercent.Raw; break;
				case BuffAttribute.Frost: immunity += stat.FrostDebuffImmunPercent.Raw; break;
				case BuffAttribute.Freezing: immunity += stat.FreezingDebuffImmunPercent.Raw; break;
				case BuffAttribute.Electric: immunity += stat.ElectricDebuffImmunPercent.Raw; break;
				case BuffAttribute.Stone: immunity += stat.StoneDebuffImmunPercent.Raw; break;
				case BuffAttribute.Curse: immunity += stat.CurseDebuffImmunPercent.Raw; break;
			}
			return Util.RandomSuccessMan(immunity);
		}

		/// <summary>Debuff time shortened by the creature's decrease-time stats.</summary>
		private float MaintainTime(BuffData data)
		{
			// Non-debuffs, and debuffs with no positive time, keep the table time unchanged.
			if (!data.IsDebuff || data.m_maintainTime <= 0f)
				return data.m_maintainTime;
			CreatureStat stat = m_creature.Stat;
			float decrease = stat.AllDebuffDecreaseTimePercent.Float;
			switch (data.m_attribute)
			{
				case BuffAttribute.Poisoning: decrease += stat.PoisonDecreaseTimePercent.Float; break;
				case BuffAttribute.Flame: decrease += stat.FlameDecreaseTimePercent.Float; break;
				case BuffAttribute.Frost: decrease += stat.FrostDecreaseTimePercent.Float; break;
				case BuffAttribute.Freezing: decrease += stat.FreezeDecreaseTimePercent.Float; break;
				case BuffAttribute.Electric: decrease += stat.ElectricDecreaseTimePercent.Float; break;
				case BuffAttribute.Stone: decrease += stat.StoneDecreaseTimePercent.Float; break;
				case BuffAttribute.Curse: decrease += stat.CurseDecreaseTimePercent.Float; break;
			}
			// Decrease percents add up and are capped at 100, so the time never goes negative.
			// Example: 10s with 20 general and 30 flame decrease gives 10 * 50 / 100 = 5s; a total
			// of 120 gives 0.
			return data.m_maintainTime * Mathf.Max(0f, 100f - decrease) / 100f;
		}

		private bool ForceApply(BuffData data, int level, int generation, CreatureScript origin, int seedDamage)
		{
			Buff existing = null;
			foreach (Buff buff in m_buffs)
			{
				// A non-multi type matches any instance of that type. A multi type matches only
				// the instance from the same origin, so different origins stack separate buffs.
				if (buff.Data.m_buffTypeID == data.m_buffTypeID && (!data.IsMulti || ReferenceEquals(buff.Origin, origin)))
				{
					existing = buff;
					break;
				}
			}

			if (existing != null)
			{
				// Renewal always resets the remaining time to a full duration, recomputed from
				// current stats, even when the level does not change.
				Renew(existing, level);
				existing.RemainTime = MaintainTime(data);
				return true;
			}

			// Order matters here. RemainTime is set before StartToggles, which passes it on as the
			// stun or freeze duration, and the buff is in the list before observers hear of it.
			var newBuff = new Buff(data, origin, level, generation, seedDamage);
			newBuff.RemainTime = MaintainTime(data);
			m_buffs.Add(newBuff);
			newBuff.Attach(m_creature);
			StartToggles(newBuff);
			foreach (IBuffEventObserver observer in m_observers.ToArray())
				observer.AddBuff(data, level, generation, origin, seedDamage);
			return true;
		}

		/// <summary>A renewed buff takes a level by its renew rule.</summary>
		private void Renew(Buff buff, int level)
		{
			// Renew types not listed keep the level and return early below. Example: level 30000
			// renewed with 10000 gives 40000 for Add, 30000 for GreaterEqual, 40000 for PlusOne,
			// 20000 for MinusOne and 20000 for Half.
			int renewed = buff.Level;
			switch (buff.Data.m_renewType)
			{
				case BuffRenewType.Add: renewed = buff.Level + level; break;
				case BuffRenewType.GreaterEqual: renewed = Mathf.Max(buff.Level, level); break;
				case BuffRenewType.PlusOne: renewed = buff.Level + 10000; break;
				case BuffRenewType.MinusOne: renewed = Mathf.Max(0, buff.Level - 10000); break;
				case BuffRenewType.Half: renewed = (buff.Level + level) / 2; break;
			}
			// An unchanged level means no detach or attach, and no toggles restart.
			if (renewed == buff.Level)
				return;
			// Options are detached at the old level and reattached at the new one, so stats never
			// count both. Toggles then start again, adding another invincibility handle or
			// repeating the stun or freeze.
			buff.Detach(m_creature);
			buff.Level = renewed;
			buff.Attach(m_creature);
			StartToggles(buff);
		}

		private void StartToggles(Buff buff)
		{
			foreach (BuffToggleActionType toggle in buff.Data.m_toggleActions)
			{
				switch (toggle)
				{
					case BuffToggleActionType.Invincible:
					case BuffToggleActionType.NoSkillInvincible:
						// Locked for float.MaxValue seconds, with the handle stored in the buff's
						// InvincibleHandles list; NoSkillInvincible takes the same lock here.
						buff.InvincibleHandles.Add(m_creature.LockInvincible(float.MaxValue, true));
						break;
					case BuffToggleActionType.Stun:
						// Stun and freeze go through the creature's deal-result path, keep its
						// current facing, and last for the buff's remaining time.
						m_creature.OnDealResult(m_creature.RotationY, DefeatType.Stun, GroggyType.None, false, buff.Origin, 0f, 0f, false, buff.RemainTime);
						break;
					case BuffToggleActionType.ActionFreeze:
						m_creature.OnDealResult(m_creature.RotationY, DefeatType.Freeze, GroggyType.None, false, buff.Origin, 0f, 0f, false, buff.RemainTime);
						break;
				}
			}
		}

		private void End(Buff buff)
		{
			m_buffs.Remove(buff);
			buff.Detach(m_creature);
			// Only ActionFreeze gets an explicit release on the creature when its buff ends.
			if (buff.Data.HasToggle(BuffToggleActionType.ActionFreeze))
				m_creature.ReleaseFreeze();
			foreach (IBuffEventObserver observer in m_observers.ToArray())
				observer.RemoveBuff(buff.Data);
		}

		#endregion

		#region Update

		public void Update(float deltaTime)
		{
			if (m_buffs.Count == 0)
				return;
			// Iterates a copy because End removes buffs from m_buffs during the loop.
			foreach (Buff buff in m_buffs.ToArray())
			{
				// Timeless buffs skip the countdown but still run timing actions and can still
				// end.
				if (!buff.Timeless)
				{
					float before = buff.RemainTime;
					buff.RemainTime -= deltaTime;
					// PrepareToTimeover fires once, on the frame the remaining time crosses 1
					// second from above, so a buff that starts at or below 1 second never triggers
					// it. Example: 1.2 then 0.9 fires; 0.9 then 0.6 does not.
					if (before > 1f && buff.RemainTime <= 1f)
						foreach (IBuffEventObserver observer in m_observers.ToArray())
							observer.PrepareToTimeover(buff.Data);
				}
				// Timing runs before the end check, so the last interval's tick still happens on
				// the frame the buff expires.
				UpdateTiming(buff, deltaTime);
				if (buff.Ended)
					End(buff);
			}
		}

		/// <summary>Damage or healing over time, once every timing interval.</summary>
		private void UpdateTiming(Buff buff, float deltaTime)
		{
			BuffData data = buff.Data;
			if (data.m_timingAction == BuffTimingActionType.None || data.m_timingInterval <= 0f)
				return;
			buff.TimingElapsed += deltaTime;
			// The while loop catches up after a long frame: with an interval of 0.5 and a
			// deltaTime of 1.2 it runs two ticks and carries 0.2 over.
			while (buff.TimingElapsed >= data.m_timingInterval)
			{
				buff.TimingElapsed -= data.m_timingInterval;
				// Elapsed time is used up even when the tick is skipped for a dead creature or one
				// not under local control, so skipped ticks are not replayed later.
				if (m_creature.IsUnderMyControl && !m_creature.IsDead)
					RunTiming(buff);
			}
		}

		private void RunTiming(Buff buff)
		{
			BuffData data = buff.Data;
			// Max HP and origin offence are read once per tick; a missing origin gives 0 offence,
			// so origin-based damage then does nothing.
			int maxHp = m_creature.Stat.TotalMaxHp.Int;
			int originOffence = Util.IsNull(buff.Origin) ? 0 : buff.Origin.Stat.TotalOffence.Int;
			int amount;
			switch (data.m_timingAction)
			{
				case BuffTimingActionType.HpDecrease: Damage(data.m_timingValue, buff.Origin); break;
				case BuffTimingActionType.HpIncrease: m_creature.CureHpAndSendPacket(data.m_timingValue, true); break;
				case BuffTimingActionType.HpDecMaxHpPercent: Damage(CommonMath.ManPercentValue(maxHp, data.m_timingValue), buff.Origin); break;
				// This case hands the raw per-TT value to the creature's own cure method instead
				// of computing an amount here.
				case BuffTimingActionType.HpIncMaxHpPercent: m_creature.CureHpPerTTAndSendPacket(data.m_timingValue, true); break;
				// Seed damage is the value given when the buff was first created; Renew never
				// changes it.
				case BuffTimingActionType.HpDecDamagePercent: Damage(CommonMath.ManPercentValue(buff.SeedDamage, data.m_timingValue), buff.Origin); break;
				case BuffTimingActionType.HpIncDamagePercent:
					amount = CommonMath.ManPercentValue(buff.SeedDamage, data.m_timingValue);
					m_creature.CureHpAndSendPacket(amount, true);
					break;
				case BuffTimingActionType.HpDecOriginOffencePercent: Damage(CommonMath.ManPercentValue(originOffence, data.m_timingValue), buff.Origin); break;
				case BuffTimingActionType.HpIncOriginOffencePercent: m_creature.CureHpAndSendPacket(CommonMath.ManPercentValue(originOffence, data.m_timingValue), true); break;
				case BuffTimingActionType.ElectricShock:
					// Each shock stuns for half the timing interval. Example: an interval of 2
					// gives a 1 second stun every 2 seconds.
					m_creature.OnDealResult(m_creature.RotationY, DefeatType.Stun, GroggyType.None, false, buff.Origin, 0f, 0f, false, data.m_timingInterval * 0.5f);
					break;
			}
		}

		private void Damage(int damage, CreatureScript origin)
		{
			// Zero or negative amounts, and creatures that cannot be damaged, take nothing. Damage
			// is dealt at Normal priority with no defeat or groggy effect.
			if (damage <= 0 || !m_creature.CanBeDamaged())
				return;
			m_creature.OnDamaged(damage, AttackTable.AttackPriority.Normal, DefeatType.None, GroggyType.None, origin, true);
		}

		public void CountingDefeat()
		{
			foreach (Buff buff in m_buffs.ToArray())
			{
				// Every buff counts the event, and Buff.Ended, checked right after, decides
				// whether that count ends it.
				buff.DefeatCount++;
				if (buff.Ended)
					End(buff);
			}
		}

		public void CountingAttack()
		{
			foreach (Buff buff in m_buffs.ToArray())
			{
				buff.AttackCount++;
				if (buff.Ended)
					End(buff);
			}
		}

		#endregion

		#region Removal

		public void RemoveBuff(BuffTypeID typeID)
		{
			// Every instance of the type is ended, including all origins of a multi buff.
			foreach (Buff buff in m_buffs.ToArray())
				if (buff.Data.m_buffTypeID == typeID.m_value)
					End(buff);
		}

		/// <summary>Takes every buff off; with checkRemainDie the ones that outlast death stay.</summary>
		public void Clear(bool checkRemainDie = false)
		{
			foreach (Buff buff in m_buffs.ToArray())
			{
				// Buffs marked m_remainDie survive only when checkRemainDie is set; Destroy calls
				// Clear without it.
				if (checkRemainDie && buff.Data.m_remainDie)
					continue;
				End(buff);
			}
		}

		public void Destroy()
		{
			// Buffs end first, so observers still hear each removal; the observer list is emptied
			// afterwards.
			Clear();
			m_observers.Clear();
		}

		public void RemoveAllDebuff()
		{
			foreach (Buff buff in m_buffs.ToArray())
				if (buff.Data.IsDebuff)
					End(buff);
		}

		public Handle LockDebuffImmunity()
		{
			// Each call returns its own handle to pass to UnLockDebuffImmunity; IsImmune checks
			// the locker's IsLocked.
			return m_debuffImmunity.Lock();
		}

		public void UnLockDebuffImmunity(Handle handle)
		{
			m_debuffImmunity.Unlock(handle);
		}

		#endregion

		#region Tag and view

		/// <summary>A tagged-out character keeps its buffs but takes their options off.</summary>
		public void TagOut()
		{
			// Repeated calls are ignored, so options are never detached twice in a row.
			if (m_taggedOut)
				return;
			m_taggedOut = true;
			foreach (Buff buff in m_buffs)
			{
				buff.Detach(m_creature);
				foreach (IBuffEventObserver observer in m_observers.ToArray())
					observer.TagOut(buff.Data);
			}
		}

		public void TagIn()
		{
			if (!m_taggedOut)
				return;
			m_taggedOut = false;
			foreach (Buff buff in m_buffs)
			{
				// Observers are told of each buff together with its current level.
				buff.Attach(m_creature);
				foreach (IBuffEventObserver observer in m_observers.ToArray())
					observer.TagIn(buff.Data, buff.Level);
			}
		}

		public void Hide(bool hide)
		{
			m_hidden = hide;
		}

		public bool Hidden
		{
			get { return m_hidden; }
		}

		#endregion
	}
}
