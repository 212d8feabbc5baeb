/*
 * Answer to a mission reward claim: current currency, level, experience and ticket values, mission
 * list changes, earned titles and books, and the separate Reward* amounts granted by this claim.
 */
namespace ServerLibrary.Packets
{
	public class MissionRewardConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gold Gold;
		public Gem Gem;
		public int HonorPoint;
		public Level Level;
		public Exp Exp;
		public int NormalTicketCount;
		public int NormalTicketRemainSec;
		/// <summary>
		/// DeletedMissions holds only keys, while UpdatedMissions holds full sync data, so one list
		/// removes missions and the other replaces their progress.
		/// </summary>
		public MissionInfoKey[] DeletedMissions;
		public MissionSyncData[] UpdatedMissions;
		public MailBoxInfo[] MailBoxInfos;
		public int[] NewlyEarnedTitles;
		public int[] NewlyEarnedSealedBooks;
		public long RoyalRankExp;
		public Gold RewardGold;
		public Gem RewardGem;
		public int RewardHonorPoint;
		public Exp RewardExp;
		public long RewardRoyalRankExp;
		public int RewardGuildGold;
		public long RewardGuildExp;
		public int RewardGuildContribution;
		public int RewardGuildPoint;
		public int RewardAkkad;

		public PacketID ID
		{
			get { return PacketID.MissionRewardConfirm; }
		}

		/// <summary>
		/// True only for Result 0; any other code, named or not, is a failure.
		/// </summary>
		public bool IsSuccess
		{
			get { return Result == ResultType.Success; }
		}

		/// <summary>
		/// Gives the raw code, for example 0 when IsSuccess is true.
		/// </summary>
		public int MessageIndex
		{
			get { return (int)Result; }
		}
	}
}
