/*
 * Names nine on/off buff effects such as freeze, stun and invincibility.
 */
namespace Assets.Script.Engine
{
	public enum BuffToggleActionType
	{
		ActionFreeze,
		Invincible,
		Debuff_Immunity,
		Confusion,
		Stun,
		IgnoreFalling,
		NoSkillInvincible,
		Immortal,
		AbsoluteInvincible
	}
}
