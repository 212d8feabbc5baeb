/*
 * Request for a user's character info, naming the user and the class. The parameterless
 * constructor leaves both at their defaults.
 */
namespace ServerLibrary.Packets
{
	public class UserCreatureInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;
		public ClassID ClassID;

		public UserCreatureInfoRequestPacket(UserID userID)
		{
			UserID = userID;
		}

		public UserCreatureInfoRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.UserCreatureInfoRequest; }
		}
	}
}
