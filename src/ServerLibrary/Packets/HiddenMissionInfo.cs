/*
 * Holds one mission record whose readonly fields are set once in the constructor. It can turn its
 * int ID into a MissionInfoKey marked MISSION_TYPE_HIDDEN.
 */
namespace ServerLibrary.Packets
{
	/// <summary>
	/// One hidden mission, given by an NPC.
	/// </summary>
	public class HiddenMissionInfo
	{
		public readonly int ID;
		public readonly string MissionName;
		public readonly int RepeatCount;
		public readonly RewardType RewardType;
		public readonly int RewardValue;
		public readonly string Npc;
		public readonly string NpcName;
		public readonly string RewardText;

		public HiddenMissionInfo(int id, string missionName, int repeatCount, RewardType rewardType, int rewardValue, string npc, string npcName, string rewardText)
		{
			ID = id;
			MissionName = missionName;
			RepeatCount = repeatCount;
			RewardType = rewardType;
			RewardValue = rewardValue;
			Npc = npc;
			NpcName = npcName;
			RewardText = rewardText;
		}

		public MissionInfoKey GenerateMissionInfoKey()
		{
			// Builds a new key on each call and sets only MissionType and ID, wrapping the int in
			// a MissionTableID; an ID of 12 yields a key ID of 12.
			var key = new MissionInfoKey();
			key.MissionType = MissionType.MISSION_TYPE_HIDDEN;
			key.ID = new MissionTableID(ID);
			return key;
		}
	}
}
