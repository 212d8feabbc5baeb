/*
 * Asks to move to the village given by VillageID. The empty constructor leaves VillageID at 0.
 */
namespace ServerLibrary.Packets
{
	public class VillageMoveRequestPacket : AbstractRequestPacket, IPacket
	{
		public int VillageID;

		public VillageMoveRequestPacket(int villageID)
		{
			VillageID = villageID;
		}

		public VillageMoveRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.VillageMoveRequest; }
		}
	}
}
