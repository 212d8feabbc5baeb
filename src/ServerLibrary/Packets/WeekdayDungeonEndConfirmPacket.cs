/*
 * Reply at the end of a weekday dungeon: a cleared flag, gold, gem, honor points, items and stack
 * items, rest seconds, two potion stacks and a gacha result.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class WeekdayDungeonEndConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public bool IsStageCleared;
		public Gold Gold;
		public Gem Gem;
		public int HonorPoint;
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;
		public int RestSeconds;
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public GachaResult GachaResult;

		public PacketID ID
		{
			get { return PacketID.WeekdayDungeonEndConfirm; }
		}

		/// <summary>
		/// Only result 0 counts as success. IsStageCleared is a separate flag that this check does
		/// not read.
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
