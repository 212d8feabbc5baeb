/// <summary>The challenge modes in the order of ChallengeDialog's renderers and titles.</summary>
public enum ChallengeType
{
	Abyss,
	PVPLeague,
	FreeForAll,
	WeekDayDungeon,
	Exploration,
	EliteDungeon,
	CoopEliteDungeon,
	ProofTower,
}
