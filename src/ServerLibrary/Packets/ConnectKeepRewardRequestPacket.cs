/*
 * Request with no payload; its ID alone asks for the connect-keep reward.
 */
namespace ServerLibrary.Packets
{
	public class ConnectKeepRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ConnectKeepRewardRequest; }
		}
	}
}
