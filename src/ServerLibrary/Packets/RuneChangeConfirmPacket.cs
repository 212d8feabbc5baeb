/*
 * Reply to a rune change, with three stack item table IDs, a change count, gold and a result code.
 */
namespace ServerLibrary.Packets
{
	public class RuneChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public StackItemTableID StackItemTableID;
		public StackItemTableID TargetStackItemTableID;
		public StackItemTableID ChangeStackItemTableID;
		/// <summary>
		/// Count for ChangeStackItemTableID, the third of the table IDs above.
		/// </summary>
		public int ChangeStackItemCount;
		public Gold Gold;

		public PacketID ID
		{
			get { return PacketID.RuneChangeConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Raw result code, where 0 means Success.
			get { return (int)Result; }
		}
	}
}
