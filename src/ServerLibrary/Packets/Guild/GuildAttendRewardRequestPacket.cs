/*
 * Declares no fields of its own; ID always returns PacketID.GuildAttendRewardRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildAttendRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildAttendRewardRequest; }
		}
	}
}
