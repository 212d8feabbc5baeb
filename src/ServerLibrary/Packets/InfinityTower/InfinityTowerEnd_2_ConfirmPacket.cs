/*
 * Reply tagged InfinityTowerEnd_2_Confirm with the same result, ranking, reward and item fields as
 * InfinityTowerEndConfirmPacket, plus a play-time count.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets.InfinityTower
{
	public class InfinityTowerEnd_2_ConfirmPacket : IPacket, ISuccessCheckPacket
	{
		public enum ResultType : int
		{
			Success = 0,
		}

		public ResultType Result;
		public int Ranking;
		public RankerInfo[] RankerInfos;
		public int HonorPoint;
		public Gold Gold;
		public Gem Gem;
		public GachaResult GachaResult;
		public InventoryItem InventoryItem;
		public StackInventoryItem StackInventoryItem;
		public int RestSeconds;
		public StackInventoryItem PotionStackItem;
		public StackInventoryItem PotionStackItem2;
		public InfinityTowerAdvancedStartAvailableInfo InfinityTowerAdvancedStartAvailableInfo;
		/// <summary>
		/// This is the one field that InfinityTowerEndConfirmPacket does not have.
		/// </summary>
		public int PlayMiliSecond;

		public PacketID ID
		{
			get { return PacketID.InfinityTowerEnd_2_Confirm; }
		}

		/// <summary>
		/// Succeeds only when Result is zero, and MessageIndex passes that raw code on.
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
