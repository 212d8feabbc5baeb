/*
 * A story mode mission is built once from table values. GenerateMissionInfoKey then gives a
 * story-mode MissionInfoKey for its ID. SyncWith overwrites the two progress fields from a
 * MissionSyncData, converting the status through the engine's MissionManager.
 */
using System;
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// One story mode mission. The table's condition column holds either a number, kept in
	/// Condition, or the name of a special condition, kept in ConditionSpecial. NowCount and
	/// QuestState are filled from the server's sync data by SyncWith.
	/// </summary>
	public class MissionStoryModeInfo
	{
		/// <summary>
		/// None is the first member and so the default; it stays set whenever the condition text is
		/// numeric.
		/// </summary>
		public enum MissionStoryModeConditionSpecial
		{
			None,
			GuildBattle,
		}

		public readonly int ID;
		public readonly MissionStoryModeCategory Category;
		public readonly MissionStoryModeConditionInfo ConditionInfo;
		public readonly int Condition;
		public readonly MissionStoryModeConditionSpecial ConditionSpecial;
		public readonly int Repeat_Count;
		public readonly RewardType Reward_Type;
		public readonly int Reward;
		public readonly int RequireRegionID;
		public readonly int NextMissionID;
		public readonly bool InfiniteRepeat;

		public int NowCount;
		public MissionQuest.MissionQeustBookEnded QuestState;

		public MissionStoryModeInfo(int id, MissionStoryModeCategory category, MissionStoryModeConditionInfo conditionInfo, string condition, int repeatCount, RewardType rewardType, int reward, int requireRegionID, int nextMissionID, bool infiniteRepeat)
		{
			ID = id;
			Category = category;
			ConditionInfo = conditionInfo;
			// TryParse sets Condition to 0 on failure, and the text must then be an exact enum
			// name or Enum.Parse throws. For example, "150" gives Condition 150 and None, while
			// "GuildBattle" gives Condition 0 and GuildBattle.
			if (!int.TryParse(condition, out Condition))
				ConditionSpecial = (MissionStoryModeConditionSpecial)Enum.Parse(typeof(MissionStoryModeConditionSpecial), condition);
			Repeat_Count = repeatCount;
			Reward_Type = rewardType;
			Reward = reward;
			RequireRegionID = requireRegionID;
			NextMissionID = nextMissionID;
			InfiniteRepeat = infiniteRepeat;
		}

		/// <summary>
		/// A constant: every instance reports MISSION_TYPE_STORY_MODE.
		/// </summary>
		public MissionType missionType
		{
			get { return MissionType.MISSION_TYPE_STORY_MODE; }
		}

		/// <summary>
		/// Builds a new key on each call from missionType and ID, with ID wrapped in
		/// MissionTableID.
		/// </summary>
		public MissionInfoKey GenerateMissionInfoKey()
		{
			var key = new MissionInfoKey();
			key.MissionType = missionType;
			key.ID = new MissionTableID(ID);
			return key;
		}

		/// <summary>
		/// Reads Engine.Instance, so the engine and its MissionManager must already exist. The
		/// status is mapped to an int and cast to the quest-book enum, and the method returns this
		/// so the call can be chained.
		/// </summary>
		public MissionStoryModeInfo SyncWith(MissionSyncData syncData)
		{
			NowCount = syncData.RepeatCount.RawValue;
			QuestState = (MissionQuest.MissionQeustBookEnded)Engine.Instance.MissionManager.GetQuestStateFromMissionStatusType(syncData.MissionStatus);
			return this;
		}
	}
}
