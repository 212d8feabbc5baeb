/*
 * Reply to claiming the connect-keep reward. It carries the result code, gem and gold, regular and
 * stack items, and mail. IsSuccess holds only for code 0, and MessageIndex returns the code.
 */
namespace ServerLibrary.Packets
{
	public class ConnectKeepRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gem Gem;
		public Gold Gold;
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.ConnectKeepRewardConfirm; }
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
