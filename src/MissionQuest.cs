/// <summary>The quest book of the missions.</summary>
public static class MissionQuest
{
	/// <summary>A quest's state, as MissionManager.GetQuestStateFromMissionStatusType numbers it.</summary>
	public enum MissionQeustBookEnded
	{
		ONGOING = 0,
		COMPLETE = 1,
		COMPLETE_REWARD = 2,
	}
}
