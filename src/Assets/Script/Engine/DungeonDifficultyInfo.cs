/*
 * Internal dungeon difficulty values starting at 1: Easy is 1 and Normal is 2.
 */
namespace Assets.Script.Engine
{
	internal enum DungeonDifficultyInfo
	{
		Easy = 1,
		Normal
	}
}
