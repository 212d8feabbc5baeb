/*
 * Logout message with no fields; it carries only its PacketID.Logout identity.
 */
namespace ServerLibrary.Packets
{
	public class LogoutPacket : IPacket
	{
		public PacketID ID
		{
			get { return PacketID.Logout; }
		}
	}
}
