/*
 * Static damage and hit resolution. GetDamage rolls a critical, applies a defence curve to
 * offence, scales by the adjust percent, adds the critical bonus, may halve boss damage, applies a
 * random stability factor and finally the summed damage increase and decrease percents, clamping
 * at zero. Other helpers compute reflect damage, avoidance rolls and the product of three adjust
 * percents, and map a defeat type through per-boss tables chosen by the target's defeat action.
 * Rolls go through Util.RandomSuccessMan with Raw stat values, and the stability step can trigger
 * option buffs on the attacker.
 */
using System;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;

using UnityEngine;

public static class Judge
{
    //스킬 피격 타입에 따른 Defeat Type 변환 
    private static readonly DefeatTables.DefeatTable m_semiBossDefeatTable;
    private static readonly DefeatTables.DefeatTable m_bossDefeatTable;
    private static readonly DefeatTables.DefeatTable m_raidDefeatTable;
    private static readonly DefeatTables.DefeatTable m_chapterBossDefeatTable;

    /// <summary>
    /// Built once in the static constructor and shared by every GetDefeatResult call.
    /// </summary>
    static Judge()
    {
        m_semiBossDefeatTable = new DefeatTables.ToSemiBossMonster();
        m_bossDefeatTable = new DefeatTables.ToBossMonster();
        m_raidDefeatTable = new DefeatTables.ToRaidMonster();
        m_chapterBossDefeatTable = new DefeatTables.ToChapterBossMonster();
    }

    // bool isGuarding : true면 가드.
    public static int GetDamage(
        int     offence, 
        float   damageAdjustPercent, 
        CreatureScript attacker,
        CreatureScript defeatCreature,
        bool    isLongRange,
        AttackTable.AttackPriority attackPriority,
        bool isGuarding,
        out bool isCritical
        )
    {
        // Stays false when guarding or with no attacker, so those hits never crit.
        isCritical = false;

        //  1. Critical 판정
        if(!isGuarding && null != attacker)
        {
            long criticalPercent = attacker.Stat.CriticalHitPercent.Raw;

            if (attacker.CurrentAttackType == AttackType.Normal)
            {
                criticalPercent += attacker.Stat.IncCriticalNormalAttackPercent.Raw;
            }
            
            // A crit needs the attacker's roll to succeed and the target's CriticalResistPercent
            // roll to fail.
            isCritical = Util.RandomSuccessMan(criticalPercent) 
                && Util.RandomSuccessMan(defeatCreature.Stat.CriticalResistPercent.Raw)==false;
        }

        //  2. 데미지 계산
        int totalOffence = GetTotalOffence(offence, attacker, defeatCreature);
        int totalDefence = GetTotalDefence(attacker, defeatCreature);
        
        // Defence cuts damage by 0.6*(def/off)^0.6, capped at 95%. For example, offence 1000 and
        // defence 1000 give 600 removed, so 400 remain; GetTotalOffence keeps offence at least 1,
        // so there is no divide by zero.
        float defenceDamage = totalOffence - totalOffence * Mathf.Min(0.95f, 0.6f * Mathf.Pow((float)totalDefence / (float)totalOffence, 0.6f));

        // Gathered here but applied last, after stability.
        float incDamagePercent = GetIncDamagePercent(attacker, isLongRange, attackPriority);
		float decDamagePercent = defeatCreature.Stat.DecDamagePercent.Float;
		float decDamageRangePercent = isLongRange ? defeatCreature.Stat.DecLongDamagePercent.Float : defeatCreature.Stat.DecShortDamagePercent.Float;

		//PvP 데미지 계산 로그
        Util.ShowDamageInfoLog(attacker, defeatCreature,
            damageAdjustPercent, damageAdjustPercent,
            incDamagePercent,
            decDamagePercent, defeatCreature.Stat.DecLongDamagePercent.Float, defeatCreature.Stat.DecShortDamagePercent.Float,
            isCritical, null != attacker ? attacker.Stat.CriticalHitPercent.Raw : 0, defeatCreature.Stat.CriticalResistPercent.Raw);

        float finalDamagePercent = CommonMath.PercentValue(defenceDamage, damageAdjustPercent);
        float damageResult = finalDamagePercent;

        if (isCritical)
        {
            float criticalDamageIncreasePercent = GetCriticalDamagePercent(attacker, defeatCreature);
            
            damageResult += CommonMath.PercentValue(damageResult, criticalDamageIncreasePercent);
        }

        // 보스몬스터 공격 데미지 확률 감소
        damageResult = DecreaseBossAttackDamage(attacker, defeatCreature, damageResult);

        // Runs before the range modifiers, so whether the max or min buff fires depends only on
        // the stability roll.
        var stabilityDamage = GetStabilityDamage(damageResult, attacker);

        // 공격 거리에 따라 데미지 증감 버프를 적용한다
        var finalDecDamageRangePercent = incDamagePercent - decDamagePercent - decDamageRangePercent;
        // The percent passed is 100 plus increase minus both decreases; for example +20, -10 and
        // -5 give 105.
        stabilityDamage = CommonMath.PercentValue(stabilityDamage, 100 + finalDecDamageRangePercent);

        return Math.Max(0, stabilityDamage);
    }

    static int GetStabilityDamage(
        float   damage, 
        CreatureScript attacker)
    {
        // With no attacker, damage is only floored, with no random spread.
        if (attacker == null)
            return Mathf.FloorToInt(damage);

        int stability = attacker.Stat.LimitedAttackStabilityPercent;
        // Unity's int Random.Range excludes the upper bound, so the roll spans stability to 10000
        // inclusive.
        int random = UnityEngine.Random.Range(stability, 10001); // stability ~ 10000

        if (random > 9900) // 최대 공격력으로 적용됨 (0 ~ 99 => 상위 1%)
            attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.MaxAttackDamage, 0, true); 
        else if (stability / 100 == random / 100)  // 100단위 까지 같으면 최소 공격력으로 적용됨
            attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.MinAttackDamage, 0, true);

        // Example: damage 500 with a roll of 9000 gives 450.
        return Mathf.FloorToInt(damage * (random / 10000.0f)); // [%]
    }

    public static int GetTotalOffence(int offence, CreatureScript attacker, CreatureScript defeatCreature)
    {
        float increasedOffencePercent = 0;

        if (!Util.IsNull(attacker) && !Util.IsNull(defeatCreature))
        {
            if (defeatCreature.CreatureType == CreatureType.BossMonster || defeatCreature.CreatureType == CreatureType.ChapterBossMonster)
                increasedOffencePercent += attacker.Stat.IncOffenceToBossPercent.Float;
        }

        if (!Util.IsNull(attacker) && Assets.Script.Engine.Engine.Instance.CombatType == CombatType.EliteRaid)
            increasedOffencePercent += attacker.Stat.IncOffenceToRaidPercent.Float;

        // Boss and raid bonuses sum into one percent applied to the base offence.
        var maxOffence = Mathf.Max(1, offence + CommonMath.PercentValue(offence, increasedOffencePercent));
        return maxOffence;
    }

    public static int GetTotalDefence(CreatureScript attacker, CreatureScript defeatCreature)
    {
        float incDefenseOption = 0;
        
        // The boss-attacker bonus needs an attacker; the raid bonus below depends only on the
        // combat type.
        if (!Util.IsNull(attacker))
        {
            if (attacker.CreatureType == CreatureType.BossMonster || attacker.CreatureType == CreatureType.ChapterBossMonster)
                incDefenseOption += defeatCreature.Stat.IncDefenceToBossPercent.Float;
        }
            
        if (Assets.Script.Engine.Engine.Instance.CombatType == CombatType.EliteRaid)
            incDefenseOption += defeatCreature.Stat.IncDefenceToRaidPercent.Float;

        int defaultDefence = defeatCreature.Stat.TotalDefence.Int;
        // Clamped at 0, which leaves the defence term in GetDamage at zero.
        return Mathf.Max(0, defaultDefence + CommonMath.PercentValue(defaultDefence, incDefenseOption));
    }

    /// <summary>
    /// 공격측의 데미지 증가 퍼센트를 합연산으로 구한다.
    /// </summary>
    /// <param name="attacker">데미지를 입히는 대상.</param>
    /// <param name="isLongRange">긴 거리 공격 여부.</param>
    /// <param name="attackPriority">공격 우선순위.</param>
    /// <returns></returns>
    private static float GetIncDamagePercent(CreatureScript attacker, bool isLongRange, AttackTable.AttackPriority attackPriority)
    {
        if (Util.IsNull(attacker))
            return 0;


        float incDamagePercent = attacker.Stat.IncDamagePercent.Float;	//	PVP 데미지 증가 퍼센트

        if (isLongRange)
        {
            incDamagePercent += attacker.Stat.IncLongDamagePercent.Float;
        }
        else
        {
            incDamagePercent += attacker.Stat.IncShortDamagePercent.Float;
        }

        // Any priority other than Normal and Avoid counts as a skill for IncSkillDamagePercent.
        if (attackPriority != AttackTable.AttackPriority.Normal
           && attackPriority != AttackTable.AttackPriority.Avoid)
        {
            incDamagePercent += attacker.Stat.IncSkillDamagePercent.Float;
        }

        //타입별 데미지 증감
        if (attacker.CurrentAttackType == AttackType.Counter)
        {
            incDamagePercent += attacker.Stat.IncCounterDamagePercent.Float;
        }
        if (attacker.CurrentCombatButton == CombatButtonType.Command)
        {
            incDamagePercent += attacker.Stat.IncEtcDamagePercent.Float;
        }

        // Skill1 and Skill2 bonuses exclude each other; the Counter, Command and Action bonuses
        // stack independently.
        if (attacker.CurrentOptionGroup == Assets.Script.Engine.Option.OptionGroup.Skill1)
        {
            incDamagePercent += attacker.Stat.IncSkill1DamagePercent.Float;
        }
		else if (attacker.CurrentOptionGroup == Assets.Script.Engine.Option.OptionGroup.Skill2)
		{
		    incDamagePercent += attacker.Stat.IncSkill2DamagePercent.Float;
		}

	    if (attacker.CurrentCombatButton == CombatButtonType.Action)
	    {
			incDamagePercent += attacker.Stat.IncGroggyDamagePercent.Float;
	    }

        return incDamagePercent;
    }

    /// <summary>
    /// default 50% + [공격측의 의존.크리티컬 데미지 증가] - [피격측의 의존.크리티컬 데미지 감소]
    /// </summary>
    /// <param name="attacker">데미지를 입히는 대상.</param>
    /// <param name="defeatCreature">데미지를 입는 대상.</param>    
    private static float GetCriticalDamagePercent(CreatureScript attacker, CreatureScript defeatCreature)
    {
        // Example: target DecCriticalDamagePercent 30 and attacker IncCriticalDamagePercent 20
        // give 50 + 20 - 30 = 40; the result is never below 0.
        float criticalDamagePercent = -defeatCreature.Stat.DecCriticalDamagePercent.Float;

        if (!Util.IsNull(attacker))
        {
            criticalDamagePercent += attacker.Stat.IncCriticalDamagePercent.Float;
        }
            
        return Mathf.Max(0f, 50f + criticalDamagePercent);
    }

    private static float DecreaseBossAttackDamage(CreatureScript attacker, CreatureScript defeatCreature, float damage)
    {
        if (Util.IsNull(attacker))
        {
            return damage;
        }
        if (attacker.CreatureType != CreatureType.BossMonster 
            && attacker.CreatureType != CreatureType.ChapterBossMonster 
            && attacker.CreatureType != CreatureType.RaidBossMonster)
        {
            return damage;
        }

		// A zero probability skips the roll; otherwise a successful roll halves damage from boss,
		// chapter boss or raid boss attackers.
		if (defeatCreature.Stat.BossAttackDamageReductionProbabilityPercent.Raw == 0)
		{
			return damage;
		}

        if (Util.RandomSuccessMan(defeatCreature.Stat.BossAttackDamageReductionProbabilityPercent.Raw) == false)
        {
            return damage;
        }
        return damage / 2;
    }

    public static int GetReflectDamage(CreatureScript attacker, CreatureScript defeatCreature, int damage, bool isLongRange)
    {
        // Reflect needs a nonzero base ReflectPercent; the range-specific values alone never
        // trigger it.
        if (defeatCreature.Stat.ReflectPercent.Raw == 0)
            return 0;

        // No reflect onto a missing attacker or onto the target itself.
        if (Util.IsNull(attacker) || object.ReferenceEquals(defeatCreature, attacker))
            return 0;

        long reflectPercent = defeatCreature.Stat.ReflectPercent.Raw;

        if (isLongRange)
            reflectPercent += defeatCreature.Stat.ReflectLongPercent.Raw;
        else
            reflectPercent += defeatCreature.Stat.ReflectShortPercent.Raw;

        int reflectDamage = CommonMath.ManPercentValue(damage, reflectPercent);

        // 다른 유저에게 받는 데미지 감소
        if (attacker.IsInvincible)
            reflectDamage = (int)(reflectDamage * attacker.DamageRateFromOtherPlayerWhenInvincible);

        return reflectDamage;
    }

    public static bool IsAvoid(CreatureScript defeatCreature, CreatureScript attackCreature)
    {
        // Target avoid chance minus attacker hit rate, both Raw, so a higher hit rate lowers the
        // chance to avoid.
        bool isAvoid = Util.RandomSuccessMan
            (defeatCreature.Stat.AvoidPercent.Raw - attackCreature.Stat.IncHitRatePercent.Raw);

        return isAvoid;
    }

    public static float GetTotalDamageAdjustPercent(
        float attackDamageAdjustPercent, 
        float hitDamageAdjustPercent, 
        float dealDamageAdjustPercent)
    {
        // Three percents are multiplied and divided by 10000 to stay a percent; for example 100,
        // 50 and 200 give 100.
        return attackDamageAdjustPercent * hitDamageAdjustPercent * dealDamageAdjustPercent / 10000.0f;
    }
    
	public static DefeatType GetDefeatResult(AttackTable.AttackPriority attackPriority, CreatureDefeatAction targetActionType, DefeatType defeatType)
    {
        // None passes through before any table lookup.
        if (defeatType == DefeatType.None)
            return DefeatType.None;
        
        switch (targetActionType)
        {
            case CreatureDefeatAction.Original: 
                return defeatType;
            case CreatureDefeatAction.SemiBoss:
                return m_semiBossDefeatTable.Get(attackPriority, defeatType);
            case CreatureDefeatAction.Boss:
                return m_bossDefeatTable.Get(attackPriority, defeatType);
            case CreatureDefeatAction.RaidBoss:
                return m_raidDefeatTable.Get(attackPriority, defeatType);
            case CreatureDefeatAction.ChapterBoss:
                return m_chapterBossDefeatTable.Get(attackPriority, defeatType);
            case CreatureDefeatAction.None:
                return DefeatType.None;
            // Unknown defeat actions throw instead of falling back.
            default:
                {
                    var errorMsg = string.Format("Undefined CreatureDefeatAction Type. Attack Priority : {0} , CreatureDefeatAction : {1}", attackPriority, targetActionType);
                    throw new Exception(errorMsg);
                }        
        }
    }
}
