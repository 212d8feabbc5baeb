/*
 * Empty request tagged InviteMemberOnlineInfoRequest; only its type and ID are sent.
 */
namespace ServerLibrary.Packets
{
	public class InviteMemberOnlineInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.InviteMemberOnlineInfoRequest; }
		}
	}
}
