/*
 * Turns one option value from a table into a change on a creature. ApplyOption first tries the
 * stat modifiers in ApplyStartOption and, only when that yields no handle, the cooldown, flag and
 * heal effects in ApplyInitOption. Most cases attach an entry to a CreatureStat value and return
 * the IAttachValueHandle for it. The AddFloatAppend cases read FloatValue, while the AddRawAppend
 * and AddManPercent cases read IntValue. The cooldown cases also ask the creature's
 * CooltimeManager to refresh, but only for the local creature. The streak, flag and heal cases act
 * directly and return null, so the caller gets no handle for them.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Script.Engine.Option
{
    public static class OptionApply
    {
        /// <summary>
        /// ApplyStartOption runs first. A null result there means the type is None, has no case in
        /// that switch, or its attach call returned null, and in each of those cases
        /// ApplyInitOption gets a turn. For example, IncCooltimeSec matches nothing in
        /// ApplyStartOption, so it reaches ApplyInitOption and its cooldown refresh.
        /// </summary>
        public static IAttachValueHandle ApplyOption(CreatureScript creature, OptionValue optionValue)
        {
            IAttachValueHandle handle = ApplyStartOption(creature, optionValue);

            if (handle == null)
            {
                handle = ApplyInitOption(creature, optionValue);
            }

            // Null comes back for types that neither switch handles and for the init cases that
            // act without attaching a value.
            return handle;
        }

        /// <summary>
        /// Maps each stat-type option onto one CreatureStat entry and returns the handle from that
        /// attach call. Apart from Buff, the creature is reached only through its Stat; Buff wraps
        /// the creature itself in a buff handle.
        /// </summary>
        public static IAttachValueHandle ApplyStartOption(CreatureScript creature, OptionValue optionValue)
        {
            CreatureStat creatureStat = creature.Stat;

            // Both numeric fields are read up front. Each case uses only the one its attach method
            // takes, and the other is ignored.
            OptionType type = optionValue.Type;
            float floatValue = optionValue.FloatValue;
            int intValue = optionValue.IntValue;

            // Stays null for any type not listed below, which is how ApplyOption knows to fall
            // through to ApplyInitOption.
            IAttachValueHandle handle = null;

            switch (type)
            {
                // None returns at once. ApplyInitOption has no None case either, so ApplyOption
                // ends up returning null for it.
                case OptionType.None:
                    return null;

                // Offence, defence and max HP each come in two forms on the same total stat. The
                // flat form appends FloatValue with AddFloatAppend, and the percent form passes
                // IntValue to AddManPercent, so both kinds stack on one value.
                case OptionType.IncOffence:
                    handle = creatureStat.TotalOffence.AddFloatAppend(floatValue);
                    break;
                // With an IntValue of 10 this calls AddManPercent(10) on TotalOffence; how that
                // percent scales the total is left to the stat.
                case OptionType.IncOffence_Percent:
                    handle = creatureStat.TotalOffence.AddManPercent(intValue);
                    break;
                // The percent stats from here on append the raw IntValue with AddRawAppend rather
                // than AddManPercent. Each one sums into its own dedicated stat instead of scaling
                // a total.
                case OptionType.IncCriticalHit_Percent:
                    handle = creatureStat.CriticalHitPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncCriticalNormarAttack_Percent:
                    handle = creatureStat.IncCriticalNormalAttackPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncCriticalDamage_Percent:
                    handle = creatureStat.IncCriticalDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncCriticalResist_Percent:
                    handle = creatureStat.CriticalResistPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncOffenceToBoss_Percent:
                    handle = creatureStat.IncOffenceToBossPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncOffenceToRaid_Percent:
                    handle = creatureStat.IncOffenceToRaidPercent.AddRawAppend(intValue);
                    break;

                case OptionType.IncDefence:
                    handle = creatureStat.TotalDefence.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncDefence_Percent:
                    handle = creatureStat.TotalDefence.AddManPercent(intValue);
                    break;
                case OptionType.DecDamage_Percent:
                    handle = creatureStat.DecDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecShortDamage_Percent:
                    handle = creatureStat.DecShortDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecLongDamage_Percent:
                    handle = creatureStat.DecLongDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.ComboKillExtraExpPercent:
                    handle = creatureStat.ComboKillExtraExpPercent.AddRawAppend(intValue);
                    break;
                case OptionType.MassacreExtraExpPercent:
                    handle = creatureStat.MassacreExtraExpPercent.AddRawAppend(intValue);
                    break;
                case OptionType.SmashExtraGoldPercent:
                    handle = creatureStat.SmashExtraGoldPercent.AddRawAppend(intValue);
                    break;
                case OptionType.AnnihilateExtraGoldPercent:
                    handle = creatureStat.AnnihilateExtraGoldPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncDefenceToBoss_Percent:
                    handle = creatureStat.IncDefenceToBossPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncDefenceToRaid_Percent:
                    handle = creatureStat.IncDefenceToRaidPercent.AddRawAppend(intValue);
                    break;

                case OptionType.IncMaxHp:
                    handle = creatureStat.TotalMaxHp.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncMaxHp_Percent:
                    handle = creatureStat.TotalMaxHp.AddManPercent(intValue);
                    break;
                // HP regeneration keeps the flat per-second amount and its percent in two separate
                // stats, IncHpPerSec and IncHpPerSecPercent. The on-hit pair below is split the
                // same way.
                case OptionType.IncHpPerSec:
                    handle = creatureStat.IncHpPerSec.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncHpPerSec_Percent:
                    handle = creatureStat.IncHpPerSecPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncHpOnHit:
                    handle = creatureStat.IncHpPerHit.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncHpOnHit_Percent:
                    handle = creatureStat.IncHpPerHitPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncHpOnHitDamage_Percent:
                    handle = creatureStat.IncHpPerHitDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncHpOnCounter_Percent:
                    handle = creatureStat.IncHpPerCounterPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncHpOnKill_Percent:
                    handle = creatureStat.IncHpPerKillPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncHpOnGroggyHit_Percent:
                    handle = creatureStat.IncHpPerGroggyHitPercent.AddRawAppend(intValue);
                    break;

                // Skill, groggy, counter and other damage bonuses each append IntValue raw to
                // their own stat; none of them touch TotalOffence.
                case OptionType.IncSkillDamage_Percent:
                    handle = creatureStat.IncSkillDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncSkill1Damage_Percent:
                    handle = creatureStat.IncSkill1DamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncSkill2Damage_Percent:
                    handle = creatureStat.IncSkill2DamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncGroggyDamage_Percent:
                    handle = creatureStat.IncGroggyDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncCounterDamage_Percent:
                    handle = creatureStat.IncCounterDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncEtcDamage_Percent:
                    handle = creatureStat.IncEtcDamagePercent.AddRawAppend(intValue);
                    break;
                // Attack, move and other speeds scale their stat with AddManPercent, the same call
                // the percent forms of offence, defence and max HP use.
                case OptionType.IncAttackSpeed_Percent:
                    handle = creatureStat.AttackSpeed.AddManPercent(intValue);
                    break;
                case OptionType.IncMoveSpeed_Percent:
                    handle = creatureStat.MoveSpeed.AddManPercent(intValue);
                    break;
                case OptionType.IncEtcSpeed_Percent:
                    handle = creatureStat.EtcSpeed.AddManPercent(intValue);
                    break;

                // Debuff-duration reductions are kept per element, each in its own stat, and
                // appended with the raw IntValue.
                case OptionType.DecPoisonTime_Percent:
                    handle = creatureStat.PoisonDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecFrostTime_Percent:
                    handle = creatureStat.FrostDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecFreezeTime_Percent:
                    handle = creatureStat.FreezeDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecFlameTime_Percent:
                    handle = creatureStat.FlameDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecStoneTime_Percent:
                    handle = creatureStat.StoneDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecElectricTime_Percent:
                    handle = creatureStat.ElectricDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecCurseTime_Percent:
                    handle = creatureStat.CurseDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                // This type feeds AllDebuffDecreaseTimePercent, the stat that sits beside the
                // per-element duration reductions above.
                case OptionType.DecAllBuffTime_Percent:
                    handle = creatureStat.AllDebuffDecreaseTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncGroggyTime_Percent:
                    handle = creatureStat.IncGroggyTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncGroggyDownTime_Percent:
                    handle = creatureStat.IncGroggyDownTimePercent.AddRawAppend(intValue);
                    break;
                case OptionType.ReviveChance_Percent:
                    handle = creatureStat.ReviveChancePercent.AddRawAppend(intValue);
                    break;
                case OptionType.ReviveRecovery_Percent:
                    handle = creatureStat.ReviveRecoveryPercent.AddRawAppend(intValue);
                    break;
                case OptionType.Reflect_Percent:
                    handle = creatureStat.ReflectPercent.AddRawAppend(intValue);
                    break;
                case OptionType.ReflectShort_Percent:
                    handle = creatureStat.ReflectShortPercent.AddRawAppend(intValue);
                    break;
                case OptionType.ReflectLong_Percent:
                    handle = creatureStat.ReflectLongPercent.AddRawAppend(intValue);
                    break;
                case OptionType.Avoid_Percent:
                    handle = creatureStat.AvoidPercent.AddRawAppend(intValue);
                    break;
                case OptionType.AvoidLong_Percent:
                    handle = creatureStat.AvoidLongPercent.AddRawAppend(intValue);
                    break;
                case OptionType.AvoidShort_Percent:
                    handle = creatureStat.AvoidShortPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncGold_Percent:
                    handle = creatureStat.IncGoldPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncExp_Percent:
                    handle = creatureStat.IncExpPercent.AddRawAppend(intValue);
                    break;

                // The buff case attaches nothing to a stat. IntValue is treated as a buff table
                // id, and the AttachOptionBuffHandle built from the creature and that id is itself
                // the handle returned.
                case OptionType.Buff:
                    OptionBuffTableID optionBuffTableID = new OptionBuffTableID(intValue);
                    handle = new AttachOptionBuffHandle(creature, optionBuffTableID);
                    break;

                case OptionType.ReduceCommandSkillCooltimeOnHit_Percent:
                    handle = creatureStat.ReduceCommandSkillCooltimeOnHitPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncGroggy_Percent:
                    handle = creatureStat.IncGroggyPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncGroggyDown_Percent:
                    handle = creatureStat.IncGroggyDownPercent.AddRawAppend(intValue);
                    break;
                // Knockdown time and the two potion counts are appended as FloatValue through
                // AddFloatAppend, like the other flat amounts.
                case OptionType.IncKnockdownTime:
                    handle = creatureStat.IncKnockdownTime.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncUsableHpPotionCount:
                    handle = creatureStat.IncUsableHpPotionCount.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncUsableSpecialPotionCount:
                    handle = creatureStat.IncUsableSpecialPotionCount.AddFloatAppend(floatValue);
                    break;
                case OptionType.DebuffImmun_Percent:
                    handle = creatureStat.DebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.PoisoningDebuffImmun_Percent:
                    handle = creatureStat.PoisoningDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.FlameDebuffImmun_Percent:
                    handle = creatureStat.FlameDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.StoneDebuffImmun_Percent:
                    handle = creatureStat.StoneDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.FrostDebuffImmun_Percent:
                    handle = creatureStat.FrostDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.FreezingDebuffImmun_Percent:
                    handle = creatureStat.FreezingDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.ElecticDebuffImmun_Percent:
                    handle = creatureStat.ElectricDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                case OptionType.CurseDebuffImmun_Percent:
                    handle = creatureStat.CurseDebuffImmunPercent.AddRawAppend(intValue);
                    break;
                // The kill-based cooldown reductions are flat FloatValue amounts in CreatureStat.
                // They do not trigger the CooltimeManager refresh that the cooldown cases in
                // ApplyInitOption do.
                case OptionType.ReduceSkillCoolTimeOnKill:
                    handle = creatureStat.ReduceSkillCoolTimePerKill.AddFloatAppend(floatValue);
                    break;
                case OptionType.ReduceCommandSkillCoolTimeOnKill:
                    handle = creatureStat.ReduceCommandSkillCoolTimePerKill.AddFloatAppend(floatValue);
                    break;
                case OptionType.ReduceSkillCoolTimeOnKillSemiBoss:
                    handle = creatureStat.ReduceSkillCoolTimePerKillSemiBoss.AddFloatAppend(floatValue);
                    break;
                // The support soldier bonuses are four raw percent stats kept on this creature's
                // own CreatureStat.
                case OptionType.IncSupportSoldierOffence_Percent:
                    handle = creatureStat.IncSupportSoldierOffencePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncSupportSoldierDefence_Percent:
                    handle = creatureStat.IncSupportSoldierDefencePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncSupportSoldierMaxHp_Percent:
                    handle = creatureStat.IncSupportSoldierMaxHpPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncSupportSoldierAttackSpeed_Percent:
                    handle = creatureStat.IncSupportSoldierAttackSpeedPercent.AddRawAppend(intValue);
                    break;
                case OptionType.GoldToHp_Percent:
                    handle = creatureStat.GoldToHpPercent.AddRawAppend(intValue);
                    break;
                case OptionType.SemiBossKillExtraGoldProbability_Percent:
                    handle = creatureStat.SemiBossKillExtraGoldProbabilityPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncAppearRidable_Percent:
                    handle = creatureStat.IncAppearRidablePercent.AddRawAppend(intValue);
                    break;
                case OptionType.ReduceAggro_Percent:
                    handle = creatureStat.ReduceAggroPercent.AddRawAppend(intValue);
                    break;
                case OptionType.KnockdownStandImmediate_Percent:
                    handle = creatureStat.KnockdownStandImmediatePercent.AddRawAppend(intValue);
                    break;
                case OptionType.BossAttackDamageReductionProbability_Percent:
                    handle = creatureStat.BossAttackDamageReductionProbabilityPercent.AddRawAppend(intValue);
                    break;

                case OptionType.IncDamage_Percent:
                    handle = creatureStat.IncDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncShortDamage_Percent:
                    handle = creatureStat.IncShortDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncLongDamage_Percent:
                    handle = creatureStat.IncLongDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.DecCriticalDamage_Percent:
                    handle = creatureStat.DecCriticalDamagePercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncAttackStability_Percent:
                    handle = creatureStat.AttackStabilityPercent.AddRawAppend(intValue);
                    break;
                // The increase and decrease cases write the same AttackStabilityPercent stat. The
                // decrease negates IntValue, so a table value of 5 appends −5 and cancels an
                // increase of 5.
                case OptionType.DecAttackStability_Percent:
                    handle = creatureStat.AttackStabilityPercent.AddRawAppend(-intValue);
                    break;
                case OptionType.IncDealRadius:
                    handle = creatureStat.AdditionalDealRadius.AddFloatAppend(floatValue);
                    break;
                case OptionType.IncHitRate_Percent:
                    handle = creatureStat.IncHitRatePercent.AddRawAppend(intValue);
                    break;
                case OptionType.PotionBoost_Percent:
                    handle = creatureStat.PotionBoostPercent.AddRawAppend(intValue);
                    break;
                // PotionIncHpPerSec is a flat FloatValue and its percent twin a raw IntValue, held
                // in two stats as with IncHpPerSec.
                case OptionType.PotionIncHpPerSec:
                    handle = creatureStat.PotionIncHpPerSec.AddFloatAppend(floatValue);
                    break;
                case OptionType.PotionIncHpPerSec_Percent:
                    handle = creatureStat.PotionIncHpPerSecPercent.AddRawAppend(intValue);
                    break;
                case OptionType.IncComboDuration:
                    handle = creatureStat.IncComboDuration.AddFloatAppend(floatValue);
                    break;
                case OptionType.GroggyCancel_Percent:
                    handle = creatureStat.GroggyCancelPercent.AddRawAppend(intValue);
                    break;

                // This is the only case in this switch that uses AddIntAppend, and it passes
                // IntValue.
                case OptionType.ChangeStickToMulti:
                    handle = creatureStat.ChangeStickToMulti.AddIntAppend(intValue);
                    break;

                case OptionType.IncSpecialRune_Percent:
                    handle = creatureStat.IncSpecialRunePercent.AddRawAppend(intValue);
                    break;
            }
            return handle;
        }

        /// <summary>
        /// Handles types that need more than a stat entry: cooldown stats that are reported to the
        /// creature's CooltimeManager, per-skill cooldown totals, streak counts, engine-wide flags
        /// and immediate heals. Only the cooldown cases return a handle; the rest act at once and
        /// return null.
        /// </summary>
        public static IAttachValueHandle ApplyInitOption(CreatureScript creature, OptionValue optionValue)
        {
            CreatureStat creatureStat = creature.Stat;

            OptionType type = optionValue.Type;
            float floatValue = optionValue.FloatValue;
            int intValue = optionValue.IntValue;

            IAttachValueHandle handle = null;

            switch (type)
            {
                // The four flat cooldown-second stats append IntValue through AddIntAppend. They
                // then refresh all cooldowns with a rate of 1, unlike DecCooltime_Percent, which
                // computes its rate.
                case OptionType.IncCooltimeSec:
                    handle = creatureStat.IncCoolTimeSec.AddIntAppend(intValue);
                    // The stat changes for any creature. The CooltimeManager refresh runs only for
                    // the local creature and only when it has a manager, so a null manager is
                    // skipped rather than dereferenced.
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(1);
                    }
                    break;
                case OptionType.IncSkill1CooltimeSec:
                    handle = creatureStat.IncSkill1CoolTimeSec.AddIntAppend(intValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(1);
                    }
                    break;
                case OptionType.IncSkill2CooltimeSec:
                    handle = creatureStat.IncSkill2CoolTimeSec.AddIntAppend(intValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(1);
                    }
                    break;
                case OptionType.IncCommandSkillCooltimeSec:
                    handle = creatureStat.IncCommandSkillCoolTimeSec.AddIntAppend(intValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(1);
                    }
                    break;

                // The braces give prevPercent and nextPercent a scope local to this case.
                case OptionType.DecCooltime_Percent:
                    {
                        // This is read before the append so the change in the percent can be
                        // measured.
                        float prevPercent = creatureStat.DecCooltimePercent.Float;

                        handle = creatureStat.DecCooltimePercent.AddRawAppend(intValue);

                        if (creature.IsMySelf && creature.CooltimeManager != null)
                        {
                            // Read again after the append, so it now includes the new entry.
                            float nextPercent = creatureStat.DecCooltimePercent.Float;

                            // The rate is (100 − next) / (100 − prev); with Float at 20 before and
                            // 30 after, it is 70 / 80 = 0.875. When prev is already 100 or more,
                            // the divisor would be zero or negative, so the rate is fixed at 1.
                            // Max clamps any result below zero to 0, as when next passes 100 while
                            // prev is under it.
                            float prevCurRemainCoolTimeRate = (prevPercent >= 100.0f) ? 1.0f : Mathf.Max(0.0f, (100.0f - nextPercent) / (100.0f - prevPercent));
                            // Every other cooldown case passes 1; this one passes the computed
                            // rate.
                            creature.CooltimeManager.RefreshCoolAndCoolingTime(prevCurRemainCoolTimeRate);
                        }
                    }
                    break;
                // Per-skill percent reductions act on that skill's own TotalCoolTime in
                // creature.CoolTime rather than on CreatureStat. IntValue is negated so a positive
                // table value lowers the total, and only that button's cooldown is refreshed.
                case OptionType.DecSkill1Cooltime_Percent:
                    handle = creature.CoolTime.Skill1.TotalCoolTime.AddManPercent(-intValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Skill1, 1);
                    }
                    break;
                case OptionType.DecSkill2Cooltime_Percent:
                    handle = creature.CoolTime.Skill2.TotalCoolTime.AddManPercent(-intValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Skill2, 1);
                    }
                    break;
                case OptionType.DecCommandSkillCooltime_Percent:
                    handle = creature.CoolTime.CommandSkill.TotalCoolTime.AddManPercent(-intValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Command, 1);
                    }
                    break;
                // This is a flat reduction: FloatValue is negated and appended to the command
                // skill's total cooldown.
                case OptionType.DecCommandSkillCooltime:
                    handle = creature.CoolTime.CommandSkill.TotalCoolTime.AddFloatAppend(-floatValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Command, 1);
                    }
                    break;
                // The change cases pass FloatValue to StackFloatBase on the skill's TotalCoolTime
                // instead of appending. Like the other cooldown cases, they return the handle from
                // that call.
                case OptionType.ChangeSkill1CoolTime:
                    handle = creature.CoolTime.Skill1.TotalCoolTime.StackFloatBase(floatValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Skill1, 1);
                    }
                    break;
                case OptionType.ChangeSkill2CoolTime:
                    handle = creature.CoolTime.Skill2.TotalCoolTime.StackFloatBase(floatValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Skill2, 1);
                    }
                    break;
                case OptionType.ChangeCommandSkillCoolTime:
                    handle = creature.CoolTime.CommandSkill.TotalCoolTime.StackFloatBase(floatValue);
                    if (creature.IsMySelf && creature.CooltimeManager != null)
                    {
                        creature.CooltimeManager.RefreshCoolAndCoolingTime(CombatButtonType.Command, 1);
                    }
                    break;
                // Streak counts are assigned straight onto the cooldown entry and return null, so
                // the caller of ApplyOption receives no handle for this change. A later option of
                // the same type simply overwrites the value.
                case OptionType.ChangeSkill1MaxStreakCount:
                    creature.CoolTime.Skill1.MaxStreakCount = intValue;
                    handle = null;
                    break;
                case OptionType.ChangeSkill2MaxStreakCount:
                    creature.CoolTime.Skill2.MaxStreakCount = intValue;
                    handle = null;
                    break;
                case OptionType.ChangeCommandSkillMaxStreakCount:
                    creature.CoolTime.CommandSkill.MaxStreakCount = intValue;
                    handle = null;
                    break;
                // Sets the engine-wide auto-skill flag only when the creature is the local one.
                // The HUD button state is updated only when the combat HUD scene exists.
                case OptionType.Auto_Skill:
                    {
                        if (creature.IsMySelf)
                        {
                            Engine.Instance.IsAutoSkill = true;
                            if (Engine.Instance.UIContainer.CombatHUDScene != null)
                                Engine.Instance.UIContainer.CombatHUDScene.ActivateAutoButtonState();
                        }
                    }
                    break;
                case OptionType.Infinity_Jump:
                    {
                        // Unlike the other flag cases, this one is set without checking which
                        // creature the option belongs to. It stores IntValue minus one, so a table
                        // value of 1 stores 0 and a value of 3 stores 2.
                        Engine.Instance.IsInfinityJump = (intValue - 1);
                    }
                    break;
                case OptionType.AddCombatTime:
                    {
                        if (creature.IsMySelf)
                        {
                            // This adds rather than assigns, so each application of the option to
                            // the local creature extends AddCombatTime again.
                            Engine.Instance.AddCombatTime += floatValue;
                        }
                    }
                    break;
                case OptionType.CureHP:
                    {
                        // Heals run only for a creature under local control, checked with
                        // IsUnderMyControl rather than the IsMySelf check used for flags and
                        // cooldowns. The amount is IntValue, and true is passed as the second
                        // argument.
                        if (creature.IsUnderMyControl)
                        {
                            creature.CureHpAndSendPacket(intValue, true);
                        }
                    }
                    break;
                case OptionType.CureHP_Percent:
                    {
                        // The percent heal hands IntValue to CureHpPerTTAndSendPacket under the
                        // same control check.
                        if (creature.IsUnderMyControl)
                        {
                            creature.CureHpPerTTAndSendPacket(intValue, true);
                        }
                    }
                    break;
                case OptionType.PotionCureHP:
                    {
                        // IntValue is added to the value CommonMath.ManPercentValue derives from
                        // IntValue and PotionBoostPercent.Raw. PotionBoost_Percent raises that
                        // stat in ApplyStartOption, so the heal grows with that option only if it
                        // was applied before this heal runs.
                        if (creature.IsUnderMyControl)
                        {
                            //  회복 물약(0103)은 회복량 증가 효과에 영향을 받음.
                            creature.CureHpAndSendPacket(intValue + CommonMath.ManPercentValue(intValue, creature.Stat.PotionBoostPercent.Raw), true);
                        }
                    }
                    break;
                case OptionType.PotionCureHP_Percent:
                    {
                        // This applies the same boost as PotionCureHP, here to the percent heal
                        // passed to CureHpPerTTAndSendPacket.
                        if (creature.IsUnderMyControl)
                        {
                            //  회복 물약(0113)은 회복량 증가 효과에 영향을 받음.
                            creature.CureHpPerTTAndSendPacket(intValue + CommonMath.ManPercentValue(intValue, creature.Stat.PotionBoostPercent.Raw), true);
                        }
                    }
                    break;
            }

            // Null for every streak, flag and heal case and for any type neither switch lists.
            return handle;
        }
    }
}
