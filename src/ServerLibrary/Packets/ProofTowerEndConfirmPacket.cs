/*
 * Reply to ending a proof tower run, with a result code, gold and gem, a gacha result, an
 * inventory item and a stack item, rest seconds, two potion stacks, honor points and clear flags.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class ProofTowerEndConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public Gold Gold;
		public Gem Gem;
		public GachaResult GachaResult;
		public InventoryItem InventoryItem;
		public StackInventoryItem StackInventoryItem;
		public int RestSeconds;
		/// <summary>
		/// Second potion stack, separate from PotionStackItem and of the same StackInventoryItem
		/// type.
		/// </summary>
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public bool IsClear;
		public int HonorPoint;
		/// <summary>
		/// Reported in addition to IsClear, so a run can be cleared without being a first clear.
		/// </summary>
		public bool IsFirstClear;

		public PacketID ID
		{
			get { return PacketID.ProofTowerEndConfirm; }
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
