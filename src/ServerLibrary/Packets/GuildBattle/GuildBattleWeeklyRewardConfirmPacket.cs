/*
 * Weekly reward result with Gem, Gold, HonorPoint and a MailBoxInfo array. Only code 0 is success,
 * and MessageIndex returns the raw code, so an undeclared 4 stays 4.
 */
namespace ServerLibrary.Packets.GuildBattle
{
	public class GuildBattleWeeklyRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gem Gem;
		public Gold Gold;
		public int HonorPoint;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.GuildBattleWeeklyRewardConfirm; }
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
