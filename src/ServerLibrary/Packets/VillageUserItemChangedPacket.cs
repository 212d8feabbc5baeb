/*
 * Tells of a changed equipped item list for the user with this NetID.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserItemChangedPacket : IPacket
	{
		public NetID NetID;
		public InventoryItem[] EquipItems;

		public PacketID ID
		{
			get { return PacketID.VillageUserItemChanged; }
		}
	}
}
