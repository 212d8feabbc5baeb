/*
 * Reconnect reply with a plain Success flag and a ReconnectInfo.
 */
namespace ServerLibrary.Packets
{
	public class ReconnectAuthorizeConfirmPacket : IPacket
	{
		public bool Success;
		public ReconnectInfo ReconnectInfo;

		public PacketID ID
		{
			get { return PacketID.ReconnectAuthorizeConfirm; }
		}
	}
}
