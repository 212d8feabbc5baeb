/*
 * Reply to a village move with the address, village ID and instant key. Only result 0 is success,
 * and MessageIndex returns the code as an int.
 */
namespace ServerLibrary.Packets
{
	public class VillageMoveConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public string VillageIP;
		public ushort VillagePort;
		public int VillageID;
		public long InstantKey;

		public PacketID ID
		{
			get { return PacketID.VillageMoveConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
