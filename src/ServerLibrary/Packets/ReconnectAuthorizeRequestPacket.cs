/*
 * Reconnect request with a user ID, an instant key and a tutorial sequence; unlike most requests
 * here, it does not derive from AbstractRequestPacket.
 */
namespace ServerLibrary.Packets
{
	public class ReconnectAuthorizeRequestPacket : IPacket
	{
		public UserID UserID;
		public long InstantKey;
		public int TutorialSequence;

		public PacketID ID
		{
			get { return PacketID.ReconnectAuthorizeRequest; }
		}
	}
}
