/*
 * Groggy behaviors: 0 and 1 in sequence, then overrides at 90 and from 100.
 */
namespace Assets.Script.Engine
{
	public enum GroggyInfo
	{
		Original,
		Groggy2InsteadGroggy,
		AlwaysOccur = 90,
		NeverOccur = 100,
		GroggyOnly = 101,
		GroggyDownOnly = 102
	}
}
