/*
 * Camp move request, carrying only the UserID it concerns.
 */
namespace ServerLibrary.Packets
{
	public class UserCampMoveRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;

		public PacketID ID
		{
			get { return PacketID.UserCampMoveRequest; }
		}
	}
}
