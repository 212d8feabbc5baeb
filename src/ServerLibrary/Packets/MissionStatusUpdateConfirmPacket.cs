/*
 * Carries sync data for each updated mission.
 */
namespace ServerLibrary.Packets
{
	public class MissionStatusUpdateConfirmPacket : IPacket
	{
		public MissionSyncData[] UpdatedMissions;

		public PacketID ID
		{
			get { return PacketID.MissionStatusUpdateConfirm; }
		}
	}
}
