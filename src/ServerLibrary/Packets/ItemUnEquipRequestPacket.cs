/*
 * Request tagged ItemUnEquipRequest that names one item and carries an IsAll flag.
 */
namespace ServerLibrary.Packets
{
	public class ItemUnEquipRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;
		public bool IsAll;

		public PacketID ID
		{
			get { return PacketID.ItemUnEquipRequest; }
		}
	}
}
