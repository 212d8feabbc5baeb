/*
 * Holds one exploration mission's table data in readonly fields that the constructor sets once,
 * plus mutable progress fields.
 */
namespace ServerLibrary.Packets
{
	/// <summary>
	/// One exploration mission of a map. NowCount and QuestState are filled from the server's sync
	/// data; QuestState uses MissionManager's numbering (-1 invalid, 0 in progress, 1 complete).
	/// </summary>
	public class MissionExplorationInfo
	{
		public readonly int ID;
		/// <summary>
		/// This MapID is a plain int, not the MapID struct, so comparing it with one goes through
		/// MapID.RawValue.
		/// </summary>
		public readonly int MapID;
		public readonly int Level;
		public readonly Exploration_SubType ExplorationSubType;
		public readonly Exploration_CategoryType ExplorationCategoryType;
		public readonly string MissionName;
		public readonly string MissionDesc;
		public readonly string ConditionType;
		/// <summary>
		/// ConditionType and Condition stay as raw strings; nothing in this class parses them.
		/// </summary>
		public readonly string Condition;
		public readonly int RepeatCount;
		public readonly RewardType RewardType;
		public readonly int RewardValue;
		public readonly string IconURL;

		/// <summary>
		/// The only writable fields; both are 0 until they are assigned.
		/// </summary>
		public int NowCount;
		public int QuestState;

		/// <summary>
		/// Assigns arguments one to one without validation; subType and categoryType go into
		/// ExplorationSubType and ExplorationCategoryType.
		/// </summary>
		public MissionExplorationInfo(int id, int mapID, int level, Exploration_SubType subType, Exploration_CategoryType categoryType, string missionName, string missionDesc, string conditionType, string condition, int repeatCount, RewardType rewardType, int rewardValue, string iconURL)
		{
			ID = id;
			MapID = mapID;
			Level = level;
			ExplorationSubType = subType;
			ExplorationCategoryType = categoryType;
			MissionName = missionName;
			MissionDesc = missionDesc;
			ConditionType = conditionType;
			Condition = condition;
			RepeatCount = repeatCount;
			RewardType = rewardType;
			RewardValue = rewardValue;
			IconURL = iconURL;
		}
	}
}
