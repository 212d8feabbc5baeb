/*
 * Reply confirming the selected royal rank skill index, with a result code.
 */
namespace ServerLibrary.Packets
{
	public class RoyalRankSkillChangeConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		/// <summary>
		/// Stored as an sbyte, so the index ranges from -128 to 127.
		/// </summary>
		public sbyte RoyalRankSkillIndex;

		public PacketID ID
		{
			get { return PacketID.RoyalRankSkillChangeConfirm; }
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
