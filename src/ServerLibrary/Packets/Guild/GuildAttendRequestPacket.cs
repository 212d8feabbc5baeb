/*
 * Declares no fields of its own; ID always returns PacketID.GuildAttendRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAttendRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildAttendRequest; }
		}
	}
}
