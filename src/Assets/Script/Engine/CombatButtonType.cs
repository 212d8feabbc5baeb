/*
 * Combat buttons numbered from 0, with None set far apart at 10000.
 */
using System;

namespace Assets.Script.Engine
{
	public enum CombatButtonType
	{
		NormalAttack,
		Action,
		Command,
		Guard,
		Skill1,
		Skill2,
		SupportSkill,
		Event,
		AutoPlay,
		VirtualPad,
		TagStrike,
		None = 10000
	}
}
