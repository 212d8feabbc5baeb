using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// One step of a growth package. The steps of a package chain through Next_Mission_ID, and
	/// MainMissionID is the first step, whose sync data tracks the step the player is on.
	/// </summary>
	public class MissionGrowthPackageInfo
	{
		public readonly int MainMissionID;
		public readonly int ID;
		public readonly GrowthPackageType GrowthPackageType;
		public readonly string MissionName;
		public readonly GrowthPackageConditionType ConditionType;
		public readonly int Condition;
		public readonly int Reward;
		public readonly int Next_Mission_ID;

		public MissionGrowthPackageInfo(int mainMissionID, int id, GrowthPackageType growthPackageType, string missionName, GrowthPackageConditionType conditionType, int condition, int reward, int nextMissionID)
		{
			MainMissionID = mainMissionID;
			ID = id;
			GrowthPackageType = growthPackageType;
			MissionName = missionName;
			ConditionType = conditionType;
			Condition = condition;
			Reward = reward;
			Next_Mission_ID = nextMissionID;
		}

		public bool GetSyncData(out MissionSyncData syncData)
		{
			var key = new MissionInfoKey();
			key.MissionType = MissionType.MISSION_TYPE_GROWTH_PACKAGE;
			key.ID = new MissionTableID(ID);
			return Engine.Instance.MissionManager.GetSyncDataForMissionKey(key, out syncData);
		}
	}
}
