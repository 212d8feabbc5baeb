/*
 * End-of-battle data for elite coop. It has the same reward, record and damage fields as the coop
 * end packet, plus Score, ScoreList, ContributionList and TotalRanking.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class MultiBattleEliteCoopEndPacket : IPacket
	{
		public long Score;
		public long[] ScoreList;
		public int[] ContributionList;
		public int TotalRanking;
		public MultiBattleResult Result;
		public int VictoryCount;
		public int DefeatCount;
		public int WinningStreak;
		/// <summary>
		/// Reuses the nested type from MultiBattleCoopEndPacket, so changing that struct also
		/// changes this packet's shape.
		/// </summary>
		public MultiBattleCoopEndPacket.CoopRewardItemPlayerInfo[] CoopRewardItemPlayerInfos;
		public Level Level;
		public Exp Exp;
		public int SkillPoint;
		public int TicketCount;
		public int RemainSec;
		public int RestSeconds;
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public Gold TotalGold;
		public Gem TotalGem;
		public int TotalHonorPoint;
		public GachaResult[] RewardGachaResults;
		/// <summary>
		/// Items are split into regular and stacked arrays, just as in the coop end packet.
		/// </summary>
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;
		public MailBoxInfo[] MailBoxInfos;
		public int Ranking;
		public int Contribution;
		public long Damage;
		public long TotalDamage;
		public bool WithPlayGuildMember;

		public PacketID ID
		{
			get { return PacketID.MultiBattleEliteCoopEnd; }
		}
	}
}
