/*
 * Bar layouts take implicit values 0 to 13, with NormalType at 0 as the default.
 */
using UnityEngine;

public enum TopGoodsBarType
{
	NormalType,
	GuildType,
	AkkadType,
	RaidType,
	LeagueType,
	FreeForAllType,
	AbyssDungeonType,
	DailyMissionType,
	ExitOnly,
	GuildUnionHousePopulation,
	GuildBattle,
	GuildBattle_ReceiveGold,
	GuildGoldAndJewelsButton,
	GuildTextButton,
}
