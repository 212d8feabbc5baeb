/*
 * Request with a RestRewardType and the rest minutes used for the reward.
 */
namespace ServerLibrary.Packets
{
	public class RestRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public RestRewardType Type;
		public int UsedRestMinutesForReward;

		public PacketID ID
		{
			get { return PacketID.RestRewardRequest; }
		}
	}
}
