/*
 * End-of-battle data for exploration mode: result, level, experience and currency, gacha and item
 * rewards, picked-up items, mail, damage, rankings, met conditions, triggered events and killed
 * monsters.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class MultiBattleExplorationModeEndPacket : IPacket
	{
		public MultiBattleResult Result;
		public Level Level;
		public Exp Exp;
		public int SkillPoint;
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public Gold TotalGold;
		public Gem TotalGem;
		public int Akkad;
		public int TotalHonorPoint;
		/// <summary>
		/// RewardGachaResults is an array, while GachaResult is a single result with its own
		/// GachaInventoryItems and GachaStackItems.
		/// </summary>
		public GachaResult[] RewardGachaResults;
		public int MvpAkkad;
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;
		public InventoryItem[] GachaInventoryItems;
		public StackInventoryItem[] GachaStackItems;
		public GachaResult GachaResult;
		/// <summary>
		/// PickUpItems holds plain ints.
		/// </summary>
		public int[] PickUpItems;
		public MailBoxInfo[] MailBoxInfos;
		public long Damage;
		public long TotalDamage;
		public ExplorationRanking[] ExplorationRankingInfos;
		public ExplorationConditionData[] ExplorationConditions;
		public int[] ExplorationEventTriggerIDs;
		public ExplorationMonsterKilledData[] ExplorationKillMonsters;

		public PacketID ID
		{
			get { return PacketID.MultiBattleExplorationModeEnd; }
		}
	}
}
