/*
 * Holds a creature's serialized skill setup: normal and counter attacks, button mapping, cooldown,
 * command-skill conditions and skill list. It also decides whether a character level meets the
 * requirement of the button or command skill being used.
 */
using UnityEngine;
using Assets.Script.Common;
using System;
using ServerLibrary.Packets;
using Assets.Script.Engine.AI;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Zero in any field means that slot has no level requirement.
	/// </summary>
	[System.Serializable]
	public class SkillRequireLevel
	{
		public int Skill01 = 0;
		public int Skill02 = 0;
		public int NormalCommandSkill = 0;
		public int GuardCommandSkill = 0;
	}

	public class CreatureSkillScript : MonoBehaviour
	{
		public AttackTable.Attack m_normalAttack;
		public AttackTable.Attack m_counterAttack;
		public AttackTable.ButtonMapping m_buttonMapping;
		public CoolTime m_coolTime;
		public AttackTable.CommandSkillCondition m_normalCommandSkill;
		public AttackTable.CommandSkillCondition m_guardCommandSkill;
		public bool m_useKnockdownCommandSkill;
		public AttackTable.CommandSkillCondition m_knockdownCommandSkill;
		public SkillRequireLevel m_skillRequireLevel;
		public AttackTable.Attack[] m_skills;
	

		public int SkillLength
		{
			get { return m_skills.Length; }
		}


		/// <summary>
		/// requiredLevel is set before the comparison, so a caller still learns the needed level
		/// when the check fails. Example: level 5 with Skill01 at 10 returns false with
		/// requiredLevel 10. Other button types, and command skills matching neither condition ID,
		/// pass with requiredLevel 0.
		/// </summary>
		public bool CheckSkillRequireLevel(int level, CombatButtonType buttonType, int skillIndex, out int requiredLevel)
		{
			requiredLevel = 0;
			if (buttonType == CombatButtonType.Skill1)
			{
				requiredLevel = m_skillRequireLevel.Skill01;
				if (level < m_skillRequireLevel.Skill01) return false;
			}
			else if (buttonType == CombatButtonType.Skill2)
			{
				requiredLevel = m_skillRequireLevel.Skill02;
				if (level < m_skillRequireLevel.Skill02) return false;
			}
			else if (buttonType == CombatButtonType.Command)
			{
				// The normal command skill is tested first, so if both conditions share an ID the
				// normal requirement applies.
				if (skillIndex == m_normalCommandSkill.CommandSkillID)
				{
					requiredLevel = m_skillRequireLevel.NormalCommandSkill;
					if (level < m_skillRequireLevel.NormalCommandSkill) return false;
				}
				else if (skillIndex == m_guardCommandSkill.CommandSkillID)
				{
					requiredLevel = m_skillRequireLevel.GuardCommandSkill;
					if (level < m_skillRequireLevel.GuardCommandSkill) return false;
				}
			}

			return true;
		}
	} // CreatureSkillScript
} // namespace Assets.Script.Engine
