/*
 * Reply to a rune upgrade. Result decides whether it succeeded, and the other fields carry the
 * upgraded rune, the materials used, the new upgrade stack and its count, and the updated honor
 * point and gold totals.
 */
namespace ServerLibrary.Packets
{
	public class RuneUpgradeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public StackItemTableID StackItemTableID;
		public StackItemTableID[] MaterialStackItemTableIDs;
		public StackItemTableID NewUpgradeStackItemTableID;
		public int NewUpgradeStackItemCount;
		public int HonorPoint;
		public Gold Gold;

		public PacketID ID
		{
			get { return PacketID.RuneUpgradeConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Passes the raw result code through, so a success gives message index 0 and any other
		/// code comes through unchanged.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
