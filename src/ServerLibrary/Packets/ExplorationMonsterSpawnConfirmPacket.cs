/*
 * Reply to a monster spawn request, giving a result code and the ZoneID.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationMonsterSpawnConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int ZoneID;

		public PacketID ID
		{
			get { return PacketID.ExplorationMonsterSpawnConfirm; }
		}

		/// <summary>
		/// Only result 0 is success; MessageIndex returns the raw code.
		/// </summary>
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
