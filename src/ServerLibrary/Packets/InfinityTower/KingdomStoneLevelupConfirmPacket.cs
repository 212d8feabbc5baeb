/*
 * Reply tagged KingdomStoneLevelupConfirm that returns a result code plus the stone's level and
 * experience. Zero is success, and the same code doubles as the message index.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class KingdomStoneLevelupConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemLevel ItemLevel;
		public ItemExp ItemExp;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneLevelupConfirm; }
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
