/*
 * Reply tagged ItemEquipConfirm that carries only a success flag.
 */
namespace ServerLibrary.Packets
{
	public class ItemEquipConfirmPacket : IPacket
	{
		public bool Success;

		public PacketID ID
		{
			get { return PacketID.ItemEquipConfirm; }
		}
	}
}
