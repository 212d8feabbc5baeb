/*
 * Packet carrying a chat string from the creature with the given net id.
 */
namespace ServerLibrary.Packets
{
	public class ChatPacket : IPacket
	{
		public NetID NetID;
		public string Chat;

		public PacketID ID
		{
			get { return PacketID.Chat; }
		}
	}
}
