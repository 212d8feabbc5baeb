/*
 * One chat message tagged with a NetID.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleChatPacket : IPacket
	{
		public NetID NetID;
		public string Message;

		public PacketID ID
		{
			get { return PacketID.MultiBattleChat; }
		}
	}
}
