/*
 * Reply to a rest reward claim, with level, experience, skill points, gold, gem, normal ticket
 * count and time, mail entries and the experience rewarded.
 */
namespace ServerLibrary.Packets
{
	public class RestRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Level Level;
		public Exp Exp;
		public int SkillPoint;
		public Gold Gold;
		public Gem Gem;
		public int NormalTicketCount;
		public int NormalTicketRemainSec;
		public MailBoxInfo[] MailBoxInfos;
		/// <summary>
		/// Kept apart from Exp, which is also sent in this reply.
		/// </summary>
		public Exp RewardExp;

		public PacketID ID
		{
			get { return PacketID.RestRewardConfirm; }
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
