/*
 * Request to accept or reject a public join, naming the requester by user ID and class ID.
 */
namespace ServerLibrary.Packets
{
	public class PartyPublicJoinAcceptRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID JoinRequesterUserID;
		public ClassID JoinRequesterClassID;
		public bool IsAccept;

		public PacketID ID
		{
			get { return PacketID.PartyPublicJoinAcceptRequest; }
		}
	}
}
