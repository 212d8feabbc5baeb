/*
 * Asks for the reward of the mission identified by MissionInfoKey.
 */
namespace ServerLibrary.Packets
{
	public class MissionRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public MissionInfoKey MissionInfoKey;

		public PacketID ID
		{
			get { return PacketID.MissionRewardRequest; }
		}
	}
}
