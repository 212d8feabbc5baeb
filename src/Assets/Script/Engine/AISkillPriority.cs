/*
 * Names two AI skill-priority modes, InfoByHp as 0 and NormalAttackOnly as 1.
 */
namespace Assets.Script.Engine
{
	public enum AISkillPriority
	{
		InfoByHp,
		NormalAttackOnly = 1
	}
}
