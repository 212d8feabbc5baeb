/*
 * Request tagged KingdomStoneConversionRequest that names one stone ID and an array of item IDs.
 */
namespace ServerLibrary.Packets.KingdomStone
{
	public class KingdomStoneConversionRequestPacket : AbstractRequestPacket, IPacket
	{
		public int KingdomStoneID;
		public ItemID[] ItemIDs;

		/// <summary>
		/// Sets only the stone ID, so ItemIDs stays null until it is assigned.
		/// </summary>
		public KingdomStoneConversionRequestPacket(int kingdomStoneID)
		{
			KingdomStoneID = kingdomStoneID;
		}

		public KingdomStoneConversionRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.KingdomStoneConversionRequest; }
		}
	}
}
