/*
 * Reply tagged ItemLevelupConfirm that describes one level-up attempt. It carries the result code,
 * target item, materials, gold, new level, added rate, outcome and trade count.
 */
namespace ServerLibrary.Packets
{
	public class ItemLevelupConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		/// <summary>
		/// Byte-sized outcome codes: SUCCESS is 0, FAIL is 1 and LEVEL_DOWN is 2.
		/// </summary>
		public enum ItemLevelupResult : byte
		{
			SUCCESS,
			FAIL,
			LEVEL_DOWN,
		}

		public ResultType Result;
		public ItemID TargetItemID;
		/// <summary>
		/// Declared internal, so it is visible only inside this assembly, unlike the public fields
		/// around it.
		/// </summary>
		internal MaterialStackItem[] MaterialStackItems;
		public Gold CurrentGold;
		public ItemLevel ItemLevel;
		public int AddLevelupRate;
		public ItemLevelupResult LevelupResult;
		public int TradePossibleCount;

		public PacketID ID
		{
			get { return PacketID.ItemLevelupConfirm; }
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
