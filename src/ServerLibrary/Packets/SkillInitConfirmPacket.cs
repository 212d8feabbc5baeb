/*
 * Reply to a skill reset. It echoes the reset type and the tab indices and returns the remaining
 * skill points and gold, and it counts as successful only when Result is 0.
 */
namespace ServerLibrary.Packets
{
	public class SkillInitConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public SkillInitType SkillInitType;
		public int[] TabIndices;
		public int RemainSP;
		public Gold Gold;

		public PacketID ID
		{
			get { return PacketID.SkillInitConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Casts the result code to int, so 0 is the success index.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
