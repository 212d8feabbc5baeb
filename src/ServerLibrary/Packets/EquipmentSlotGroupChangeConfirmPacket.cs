/*
 * Reply that carries only a result code for an equipment slot group change.
 */
namespace ServerLibrary.Packets
{
	public class EquipmentSlotGroupChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;

		public PacketID ID
		{
			get { return PacketID.EquipmentSlotGroupChangeConfirm; }
		}

		/// <summary>
		/// Result 0 is success; any other value is failure and becomes MessageIndex.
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
