/*
 * Challenge UI entries; NONE is -1, Abyss is 0 and Proof jumps to 8.
 */
namespace Assets.Script.Engine
{
	public enum ChallengeUIInfo
	{
		NONE = -1,
		Abyss,
		League,
		FreeForAll,
		WeekdayDungeon,
		Exploration,
		EliteRaid,
		Proof = 8
	}
}
