/*
 * Timed buff actions, mostly HP changes; None is the last value, not 0.
 */
namespace Assets.Script.Engine
{
	public enum BuffTimingActionType
	{
		HpDecrease,
		HpIncrease,
		HpDecMaxHpPercent,
		HpIncMaxHpPercent,
		HpDecDamagePercent,
		HpIncDamagePercent,
		HpDecOriginOffencePercent,
		HpIncOriginOffencePercent,
		ElectricShock,
		None
	}
}
