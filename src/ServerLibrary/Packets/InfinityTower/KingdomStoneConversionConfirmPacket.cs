/*
 * Reply tagged KingdomStoneConversionConfirm that returns a result code, the resulting ItemLevel
 * and ItemExp, and an array of item IDs.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class KingdomStoneConversionConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ItemLevel ItemLevel;
		public ItemExp ItemExp;
		public ItemID[] ItemIDs;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneConversionConfirm; }
		}

		/// <summary>
		/// A zero Result is success, and MessageIndex carries the same code.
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
