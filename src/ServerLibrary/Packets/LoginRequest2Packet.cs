/*
 * Request tagged LoginRequest2 that carries a name, an access token, account info and the client
 * Version, with underscore-prefixed field names.
 */
namespace ServerLibrary.Packets
{
	public class LoginRequest2Packet : AbstractRequestPacket, IPacket
	{
		public string _Name;
		public string _AccessToken;
		public AccountInfo _AccountInfo;
		public Version _ClientVersion;

		public PacketID ID
		{
			get { return PacketID.LoginRequest2; }
		}
	}
}
