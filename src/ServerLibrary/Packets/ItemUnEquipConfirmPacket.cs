/*
 * Reply tagged ItemUnEquipConfirm that carries only a success flag.
 */
namespace ServerLibrary.Packets
{
	public class ItemUnEquipConfirmPacket : IPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.ItemUnEquipConfirm; }
		}
	}
}
