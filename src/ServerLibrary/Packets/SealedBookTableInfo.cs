/*
 * Pairs fixed table columns with a live status. The constructor assigns every readonly column
 * exactly once, and after that SyncWith is the only member that changes anything, and it changes
 * only State.
 */
namespace ServerLibrary.Packets
{
	/// <summary>
	/// One sealed book of the mission table. State is the book's mission status, set from the
	/// server's sync data by SyncWith.
	/// </summary>
	public class SealedBookTableInfo
	{
		public readonly int ID;
		public readonly string Name;
		public readonly string ImageNormal;
		public readonly string ImageEquip;
		public readonly string ImageUnseal;
		public readonly string ConditionType;
		public readonly string Condition;
		public readonly int RepeatCount;
		public readonly string MissionDesc;
		public readonly int SocketCount;
		/// <summary>
		/// readonly fixes only the reference. The constructor stores the caller's array itself, and
		/// nothing here checks SocketTypes.Length against SocketCount.
		/// </summary>
		public readonly int[] SocketTypes;
		public readonly int UnsealUniqueID;
		public readonly string Desc;

		/// <summary>
		/// Holds the default MissionStatusType value until SyncWith is called.
		/// </summary>
		public MissionStatusType State;

		public SealedBookTableInfo(int id, string name, string imageNormal, string imageEquip, string imageUnseal, string conditionType, string condition, int repeatCount, string missionDesc, int socketCount, int[] socketTypes, int unsealUniqueID, string desc)
		{
			ID = id;
			Name = name;
			ImageNormal = imageNormal;
			ImageEquip = imageEquip;
			ImageUnseal = imageUnseal;
			ConditionType = conditionType;
			Condition = condition;
			RepeatCount = repeatCount;
			MissionDesc = missionDesc;
			SocketCount = socketCount;
			SocketTypes = socketTypes;
			UnsealUniqueID = unsealUniqueID;
			Desc = desc;
		}

		/// <summary>
		/// Copies MissionStatus into State and returns the same instance, so a row can be built and
		/// synced in one expression, for example new SealedBookTableInfo(...).SyncWith(data).
		/// </summary>
		public SealedBookTableInfo SyncWith(MissionSyncData syncData)
		{
			State = syncData.MissionStatus;
			return this;
		}
	}
}
