/*
 * End-of-battle data for defence mode: the result, per-NetID scores, strategy points, gold, stone
 * HP, potions, ranking with ranker info, and a reward stack.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleDefenceEndPacket : IPacket
	{
		/// <summary>
		/// One NetID with its long score.
		/// </summary>
		public struct DefenceModeRanking
		{
			public NetID NetID;
			public long Score;
		}

		public MultiBattleResult Result;
		public DefenceModeRanking[] DefenceModeRankings;
		public int StrategyPoint;
		public Gold Gold;
		/// <summary>
		/// Because this is a byte, stone HP can only be 0 to 255.
		/// </summary>
		public byte StoneHP;
		public int RestSeconds;
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public int Ranking;
		public long RankScore;
		public long playTime;
		public int MapGrade;
		public RankerDefenceModeInfo[] RankerDefenceModeInfos;
		public long EndTime;
		public bool WithPlayGuildMember;
		public StackInventoryItem RewardStackInventoryItem;

		public PacketID ID
		{
			get { return PacketID.MultiBattleDefenceEnd; }
		}
	}
}
