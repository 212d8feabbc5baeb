/*
 * Holds one time-limited mission's table data in readonly fields that the constructor sets once,
 * plus mutable progress fields that start at 0.
 */
namespace ServerLibrary.Packets
{
	/// <summary>
	/// One time-limited mission (daily, weekly, event or guild). NowCount and QuestState are filled
	/// from the server's sync data.
	/// </summary>
	public class MissionTimeLimitInfo
	{
		public readonly int ID;
		public readonly string IconURL;
		public readonly MissionTimeLimitType TimeLimitType;
		public readonly string MissionName;
		public readonly string MissionDesc;
		/// <summary>
		/// Condition and ConditionType stay as unparsed strings, unlike the numeric Condition in
		/// MissionStoryModeInfo.
		/// </summary>
		public readonly string Condition;
		public readonly string ConditionType;
		public readonly int RepeatCount;
		public readonly RewardType RewardType;
		public readonly int RewardValue;
		public readonly bool UIMove;

		public int NowCount;
		public int QuestState;

		/// <summary>
		/// Copies arguments without checks; condition comes before conditionType here, which is the
		/// reverse of the MissionExplorationInfo constructor.
		/// </summary>
		public MissionTimeLimitInfo(int id, string iconURL, MissionTimeLimitType timeLimitType, string missionName, string missionDesc, string condition, string conditionType, int repeatCount, RewardType rewardType, int rewardValue, bool uiMove)
		{
			ID = id;
			IconURL = iconURL;
			TimeLimitType = timeLimitType;
			MissionName = missionName;
			MissionDesc = missionDesc;
			Condition = condition;
			ConditionType = conditionType;
			RepeatCount = repeatCount;
			RewardType = rewardType;
			RewardValue = rewardValue;
			UIMove = uiMove;
		}
	}
}
