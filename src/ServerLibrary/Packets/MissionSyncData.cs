/*
 * Progress record for one mission: its root key, current table ID, repeat count and status.
 */
namespace ServerLibrary.Packets
{
	public struct MissionSyncData
	{
		public MissionInfoKey RootKey;
		public MissionTableID CurrentID;
		public MissionRepeatCount RepeatCount;
		public MissionStatusType MissionStatus;

		/// <summary>
		/// A sentinel with CurrentID Invalid and status INVALID; RootKey and RepeatCount keep their
		/// default values.
		/// </summary>
		public static MissionSyncData INVALID_MISSION_SYNC_DATA = new MissionSyncData { CurrentID = MissionTableID.Invalid, MissionStatus = MissionStatusType.MISSION_STATUS_TYPE_INVALID };
	}
}
