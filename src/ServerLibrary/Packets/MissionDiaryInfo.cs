/*
 * Holds one diary mission's table data in readonly fields that the constructor sets once, plus two
 * mutable progress fields.
 */
namespace ServerLibrary.Packets
{
	/// <summary>
	/// One diary mission. NowCount and QuestState are filled from the server's sync data.
	/// </summary>
	public class MissionDiaryInfo
	{
		public readonly int ID;
		public readonly string IconURL;
		public readonly MissionDiaryCategory Category;
		public readonly string MissionName;
		public readonly string MissionDesc;
		public readonly int RepeatCount;
		public readonly RewardType RewardType;
		public readonly int RewardValue;
		public readonly int NeedClearAreaID;
		/// <summary>
		/// NextMissionID and NeedClearAreaID are plain ints copied from the arguments; nothing here
		/// checks that they refer to real entries.
		/// </summary>
		public readonly int NextMissionID;
		public readonly bool IsRepeatable;
		public readonly int GroupID;
		public readonly int RewardRoyalRankExp;

		/// <summary>
		/// Only these two fields change after construction, and both start at 0.
		/// </summary>
		public int NowCount;
		public int QuestState;

		/// <summary>
		/// Copies each argument into its field with no checks, so null strings and zero or negative
		/// counts pass through unchanged.
		/// </summary>
		public MissionDiaryInfo(int id, string iconURL, MissionDiaryCategory category, string missionName, string missionDesc, int repeatCount, RewardType rewardType, int rewardValue, int needClearAreaID, int nextMissionID, bool isRepeatable, int groupID, int rewardRoyalRankExp)
		{
			ID = id;
			IconURL = iconURL;
			Category = category;
			MissionName = missionName;
			MissionDesc = missionDesc;
			RepeatCount = repeatCount;
			RewardType = rewardType;
			RewardValue = rewardValue;
			NeedClearAreaID = needClearAreaID;
			NextMissionID = nextMissionID;
			IsRepeatable = isRepeatable;
			GroupID = groupID;
			RewardRoyalRankExp = rewardRoyalRankExp;
		}
	}
}
