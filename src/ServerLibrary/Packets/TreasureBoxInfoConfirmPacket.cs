/*
 * Reply carrying the treasure box state as one TreasureBoxInfos value.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxInfoConfirmPacket : IPacket
	{
		public TreasureBoxInfos _TreasureBoxInfos;

		public PacketID ID
		{
			get { return PacketID.TreasureBoxInfoConfirm; }
		}
	}
}
