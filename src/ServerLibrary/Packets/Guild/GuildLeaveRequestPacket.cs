/*
 * Declares no fields of its own; ID always returns PacketID.GuildLeaveRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildLeaveRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildLeaveRequest; }
		}
	}
}
