/*
 * Reply to registering skill masteries, returning the updated info for one tab. Success is a
 * Result of 0.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryRegistConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ServerSkillMasteryInfo SkillMasteryInfo;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryRegistConfirm; }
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
