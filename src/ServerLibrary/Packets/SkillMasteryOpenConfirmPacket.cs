/*
 * Reply to opening a skill mastery type. It echoes the type and carries a client updater, and only
 * a Result of 0 counts as success.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryOpenConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public SkillMasteryType SkillMasteryType;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryOpenConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			// Returns the raw result code as the message index.
			get { return (int)Result; }
		}
	}
}
