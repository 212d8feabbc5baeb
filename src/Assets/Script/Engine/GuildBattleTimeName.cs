/*
 * Names a single guild battle time entry, GuildBattle as 0.
 */
namespace Assets.Script.Engine
{
	public enum GuildBattleTimeName
	{
		GuildBattle
	}
}
