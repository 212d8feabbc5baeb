/*
 * Request carrying a new access token together with a platform id.
 */
namespace ServerLibrary.Packets
{
	public class AddLoginAccountRequestPacket : AbstractRequestPacket, IPacket
	{
		public string NewAccessToken;
		public PlatformID Platform_ID;

		public PacketID ID
		{
			get { return PacketID.AddLoginAccountRequest; }
		}
	}
}
