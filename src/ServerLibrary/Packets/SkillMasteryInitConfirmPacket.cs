/*
 * Reply to a skill mastery reset, with the resulting mastery info for each tab and a client
 * updater. IsSuccess requires Result to be 0.
 */
namespace ServerLibrary.Packets
{
	public class SkillMasteryInitConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public ServerSkillMasteryInfo[] SkillMasteryInfos;
		public ClientUpdaterNotifyPacket _ClientUpdater;

		public PacketID ID
		{
			get { return PacketID.SkillMasteryInitConfirm; }
		}

		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Nonzero codes pass through unchanged.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
