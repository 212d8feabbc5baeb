/*
 * Asks for the chat history of the village given by VillageID. The empty constructor leaves
 * VillageID at 0.
 */
namespace ServerLibrary.Packets
{
	public class VillageChatHistoryRequestPacket : IPacket
	{
		public int VillageID;

		public VillageChatHistoryRequestPacket(int villageID)
		{
			VillageID = villageID;
		}

		public VillageChatHistoryRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.VillageChatHistoryRequest; }
		}
	}
}
