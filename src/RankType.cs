/// <summary>
/// Six ranking kinds, from 0 to 5.
/// </summary>
public enum RankType
{
	LEAGUE_BATTLE,
	INFINITY_TOWER,
	DEFENCE_MODE,
	FREE_FOR_ALL,
	HALL_OF_FAME,
	ELITE_RAID
}
