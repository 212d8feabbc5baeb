/*
 * Names guild rule values, such as start level, creation gold, join and level limits, which tabs
 * unlock, and gold and points for battle wins, losses and draws.
 */
namespace Assets.Script.Engine
{
	public enum GuildFormulaName
	{
		GuildStartLevel,
		GuildCreateGold,
		MaxGuildJoinCount,
		MaxGuildLevel,
		MaxGuildRequestCount,
		UsingGuildNameChange,
		UsingGuildEmblemChange,
		UseGuildBattleTab,
		UseGuildMissionWeeklyTab,
		ContributionToGuildGold,
		ContributionToPoint,
		GuildBattleWinGold,
		GuildBattleLoseGold,
		GuildBattleDrawGold,
		GuildBattleWinGuildPoint,
		GuildBattleLoseGuildPoint,
		GuildBattleDrawGuildPoint,
		GuildStartStage
	}
}
