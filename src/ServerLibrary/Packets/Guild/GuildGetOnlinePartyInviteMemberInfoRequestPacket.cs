/*
 * Declares no fields of its own; ID always returns
 * PacketID.GuildGetOnlinePartyInviteMemberInfoRequest.
 */
namespace ServerLibrary.Packets.Guild
{
	public class GuildGetOnlinePartyInviteMemberInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.GuildGetOnlinePartyInviteMemberInfoRequest; }
		}
	}
}
