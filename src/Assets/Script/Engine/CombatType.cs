/*
 * Combat modes numbered from 1, with Invalid at -1; the last three continue the sequence after
 * Exploration.
 */
namespace Assets.Script.Engine
{
	public enum CombatType
	{
		Invalid = -1,
		Normal = 1,
		Coop,
		Defence,
		AsyncBattle,
		InfinityTower,
		WeekdayDungeon,
		Tutorial,
		PvPLeague,
		FreeForAll,
		EliteRaid,
		Exploration
		, GuildBattle, ProofTower, GuildWarFare
	}
}
