/*
 * Reply to an extinct stage run. It holds a result code, Level, Exp, Gold, Gem, honor points and
 * item arrays, plus ticket and timer counts. It also carries WinExp and Reward-prefixed amounts,
 * gacha results, the MapID, skill points, a potion stack and mailbox entries.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class ExtinctStageConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Level Level;
		public Exp Exp;
		public Gold Gold;
		public Gem Gem;
		public int HonorPoint;
		public InventoryItem[] Items;
		public StackInventoryItem[] StackItems;
		public int ExtinctTicketCount;
		public int ExtinctMaxTicketCount;
		public int AccumulatedGemUseCount;
		public int NormalTicketCount;
		public int NormalTicketRemainSec;
		public Exp WinExp;
		public ItemTableID[] RewardItems;
		public StackInventoryItem[] RewardStackItems;
		public Gold RewardGold;
		public Gem RewardGem;
		public int RewardHonorPoint;
		public GachaResult[] GachaResults;
		public MapID MapID;
		public int SkillPoint;
		public int RestSeconds;
		public StackInventoryItem PotionStackItem;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.ExtinctStageConfirm; }
		}

		/// <summary>
		/// Only result 0 counts as success; on any other code MessageIndex carries the raw value.
		/// </summary>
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
