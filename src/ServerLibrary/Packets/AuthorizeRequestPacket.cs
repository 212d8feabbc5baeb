/*
 * Request authorizing a user with an instance key and a cookie string.
 */
namespace ServerLibrary.Packets
{
	public class AuthorizeRequestPacket : IPacket
	{
		public UserID UserID;
		public long InstanceKey;
		public string XignCodeCookie;

		public PacketID ID
		{
			get { return PacketID.AuthorizeRequest; }
		}
	}
}
