/*
 * Reply tagged KingdomStoneInfoConfirm that lists KingdomStoneInfo entries.
 */
namespace ServerLibrary.Packets.InfinityTower
{
	public class KingdomStoneInfoConfirmPacket : IPacket
	{
		public KingdomStoneInfo[] KingdomStoneInfos;

		public PacketID ID
		{
			get { return PacketID.KingdomStoneInfoConfirm; }
		}

		/// <summary>
		/// Always true, because the packet has no result field that could report a failure.
		/// </summary>
		public bool IsSuccess
		{
			get { return true; }
		}
	}
}
