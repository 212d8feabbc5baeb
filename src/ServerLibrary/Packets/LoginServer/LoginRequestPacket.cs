/*
 * Request tagged LoginRequest that carries a name, an access token, account info and a version. It
 * implements IPacket directly and does not derive from AbstractRequestPacket.
 */
namespace ServerLibrary.Packets.LoginServer
{
	public class LoginRequestPacket : IPacket
	{
		public string Name;
		public string AccessToken;
		public AccountInfo AccountInfo;
		public Version Version;

		/// <summary>
		/// Stores each argument as given, without checks; the parameterless constructor leaves
		/// every field null.
		/// </summary>
		public LoginRequestPacket(string name, string accessToken, AccountInfo accountInfo, Version version)
		{
			Name = name;
			AccessToken = accessToken;
			AccountInfo = accountInfo;
			Version = version;
		}

		public LoginRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.LoginRequest; }
		}
	}
}
