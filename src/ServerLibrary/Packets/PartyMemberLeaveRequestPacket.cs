/*
 * Request with no fields, identified only by PartyMemberLeaveRequest.
 */
namespace ServerLibrary.Packets
{
	public class PartyMemberLeaveRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.PartyMemberLeaveRequest; }
		}
	}
}
