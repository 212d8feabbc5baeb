/*
 * Request carrying one bool field, Invitee, under PartyInviteRequest.
 */
namespace ServerLibrary.Packets
{
	public class PartyInviteRequestPacket : AbstractRequestPacket, IPacket
	{
		public bool Invitee;

		public PacketID ID
		{
			get { return PacketID.PartyInviteRequest; }
		}
	}
}
