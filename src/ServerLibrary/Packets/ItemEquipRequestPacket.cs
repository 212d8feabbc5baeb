/*
 * Request tagged ItemEquipRequest that names the item to equip and the EquipIndex it should go to.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class ItemEquipRequestPacket : AbstractRequestPacket, IPacket
	{
		public ItemID ItemID;
		public EquipIndex EquipIndex;

		public PacketID ID
		{
			get { return PacketID.ItemEquipRequest; }
		}
	}
}
