/*
 * Lists the keys of missions whose rewards are available to claim.
 */
namespace ServerLibrary.Packets
{
	public class MissionAvailableRewardUpdatePacket : IPacket
	{
		public MissionInfoKey[] RewardAvailableMissions;

		public PacketID ID
		{
			get { return PacketID.MissionAvailableRewardUpdate; }
		}
	}
}
