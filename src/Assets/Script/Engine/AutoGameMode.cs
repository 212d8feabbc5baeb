/*
 * Names auto-play modes: none, repeat the current level, or go on to the next.
 */
namespace Assets.Script.Engine
{
	public enum AutoGameMode
	{
		None,
		RepeatCurrentLevel,
		ProcessNextLevel
	}
}
