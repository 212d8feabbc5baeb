/*
 * Reply closing a single battle. It carries Level, Exp, Gold, Gem, items and tickets alongside
 * separate Reward fields and WinExp. It also serves as an ISingleBattleResult for code that reads
 * results through that interface.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class BattleEndConfirmPacket : IPacket, ISingleBattleResult, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public bool IsStageCleared;
		public Level Level;
		public Exp Exp;
		public Gold Gold;
		public Gem Gem;
		public int HonorPoint;
		public InventoryItem[] Items;
		public StackInventoryItem[] StackItems;
		public int NormalTicketCount;
		public int NormalTicketRemainSec;
		public Exp WinExp;
		public ItemTableID[] RewardItems;
		public StackInventoryItem[] RewardStackItems;
		public Gold RewardGold;
		public Gem RewardGem;
		public int RewardHonorPoint;
		public GachaResult GachaResults;
		public MapID MapID;
		public MapClearLevel MapClearLevel;
		public int SkillPoint;
		public int RestSeconds;
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public MailBoxInfo[] MailBoxInfos;

		public PacketID ID
		{
			get { return PacketID.BattleEndConfirm; }
		}

		public bool IsSuccess
		{
			// Only code 0 is success; any other code is passed on through MessageIndex.
			get { return Result == ResultType.Success; }
		}

		public int MessageIndex
		{
			get { return (int)Result; }
		}

		#region ISingleBattleResult

		/// <summary>
		/// These members forward to fields. IExp returns Exp while IWinExp returns WinExp, and
		/// IRewardGold returns RewardGold, not Gold.
		/// </summary>
		public bool IsCleared { get { return IsStageCleared; } }
		public GachaResult IGachaResults { get { return GachaResults; } }
		public Exp IExp { get { return Exp; } }
		public Level ILevel { get { return Level; } }
		public ItemTableID[] IRewardItems { get { return RewardItems; } }
		public StackInventoryItem[] IRewardStackItems { get { return RewardStackItems; } }
		public Exp IWinExp { get { return WinExp; } }
		public Gold IRewardGold { get { return RewardGold; } }
		public MapClearLevel IMapClearLevel { get { return MapClearLevel; } }

		#endregion
	}
}
