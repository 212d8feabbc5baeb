/*
 * Item message about a user: the user's IDs, user and creature names, the items, and the kind of
 * message.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserItemMessagePacket : IPacket
	{
		public UserID UserID;
		public ClassID ClassID;
		public string UserName;
		public string CreatureName;
		public InventoryItem[] InventoryItems;
		public ItemMessageType ItemMessageType;

		public PacketID ID
		{
			get { return PacketID.VillageUserItemMessage; }
		}
	}
}
