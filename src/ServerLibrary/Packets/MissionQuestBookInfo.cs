/*
 * Holds one quest-book entry's table data, including its condition info, chaining IDs, NPC texts
 * and group names, in readonly fields, plus mutable progress fields.
 */
namespace ServerLibrary.Packets
{
	/// <summary>
	/// One quest of the quest book. WorldMapCategoryID is the world map category the quest belongs
	/// to. NowCount and QuestState are filled from the server's sync data.
	/// </summary>
	public class MissionQuestBookInfo
	{
		public readonly int ID;
		public readonly int WorldMapCategoryID;
		public readonly string SubType;
		public readonly string MissionName;
		public readonly string MissionDesc;
		/// <summary>
		/// Unlike MissionStoryModeInfo, this class stores ConditionInfo without any separate
		/// numeric or special condition.
		/// </summary>
		public readonly MissionStoryModeConditionInfo ConditionInfo;
		public readonly int RepeatCount;
		public readonly RewardType RewardType;
		public readonly int RewardValue;
		public readonly int RequireRegionID;
		public readonly int NextMissionID;
		public readonly bool InfiniteRepeat;
		/// <summary>
		/// UIMove is an int here, while MissionTimeLimitInfo stores a bool of the same name.
		/// </summary>
		public readonly int UIMove;
		public readonly int GroupID;
		public readonly int NextGroupID;
		public readonly string Npc;
		public readonly string NpcName;
		public readonly string NpcSubText;
		public readonly string NpcText;
		public readonly string GroupName;
		public readonly string RewardText;

		/// <summary>
		/// Plain ints, unlike MissionStoryModeInfo, whose QuestState is an enum set by SyncWith.
		/// </summary>
		public int NowCount;
		public int QuestState;

		/// <summary>
		/// Takes 21 arguments in field order; many neighbours share a type (npc, npcName,
		/// npcSubText, npcText are all strings), so swapping two of them still compiles and stores
		/// the text in the wrong field.
		/// </summary>
		public MissionQuestBookInfo(int id, int worldMapCategoryID, string subType, string missionName, string missionDesc, MissionStoryModeConditionInfo conditionInfo, int repeatCount, RewardType rewardType, int rewardValue, int requireRegionID, int nextMissionID, bool infiniteRepeat, int uiMove, int groupID, int nextGroupID, string npc, string npcName, string npcSubText, string npcText, string groupName, string rewardText)
		{
			ID = id;
			WorldMapCategoryID = worldMapCategoryID;
			SubType = subType;
			MissionName = missionName;
			MissionDesc = missionDesc;
			ConditionInfo = conditionInfo;
			RepeatCount = repeatCount;
			RewardType = rewardType;
			RewardValue = rewardValue;
			RequireRegionID = requireRegionID;
			NextMissionID = nextMissionID;
			InfiniteRepeat = infiniteRepeat;
			UIMove = uiMove;
			GroupID = groupID;
			NextGroupID = nextGroupID;
			Npc = npc;
			NpcName = npcName;
			NpcSubText = npcSubText;
			NpcText = npcText;
			GroupName = groupName;
			RewardText = rewardText;
		}
	}
}
