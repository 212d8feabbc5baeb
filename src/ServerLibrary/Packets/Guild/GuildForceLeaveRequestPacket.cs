/*
 * Request carrying one UserID, tagged PacketID.GuildForceLeaveRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildForceLeaveRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.GuildForceLeaveRequest; }
		}
	}
}
