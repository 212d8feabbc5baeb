/*
 * Reply to removing a skill lock, returning UnlockID and the updated Gem amount. Success means
 * Result is 0.
 */
namespace ServerLibrary.Packets
{
	public class SkillLockRemoveConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int UnlockID;
		public Gem Gem;

		public PacketID ID
		{
			get { return PacketID.SkillLockRemoveConfirm; }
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
