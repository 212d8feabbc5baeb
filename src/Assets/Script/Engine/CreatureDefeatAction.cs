/*
 * Defeat actions keyed by creature rank, with None set apart at 100.
 */
namespace Assets.Script.Engine
{
	public enum CreatureDefeatAction
	{
		Original,
		SemiBoss,
		Boss,
		RaidBoss,
		ChapterBoss,
		None = 100
	}
}
