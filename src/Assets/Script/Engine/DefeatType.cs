/*
 * Defeat reactions numbered from 0, with None set apart at 100.
 */
namespace Assets.Script.Engine
{
	public enum DefeatType
	{
		Defeat,
		Knockback,
		Knockdown,
		FlyingDefeat,
		Freeze,
		Stun,
		GuardDefeat
		,
		DefeatOverridable,
		Groggy,
		None = 100
	}
}
