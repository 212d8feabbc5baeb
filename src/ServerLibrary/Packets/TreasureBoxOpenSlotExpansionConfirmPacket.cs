/*
 * Reply to expanding the open slots, returning the new _OpenSlotMaxCount and a client updater. A
 * _Result of 0 means success and is also the message index.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxOpenSlotExpansionConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public int _Result;
		public int _OpenSlotMaxCount;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.TreasureBoxOpenSlotExpansionConfirm; }
		}

		public bool IsSuccess
		{
			get { return _Result == 0; }
		}

		public int MessageIndex
		{
			get { return _Result; }
		}
	}
}
