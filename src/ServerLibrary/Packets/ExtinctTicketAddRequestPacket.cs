/*
 * Request holding how many tickets to buy; the parameterless constructor leaves
 * PurchaseTicketCount at zero.
 */
namespace ServerLibrary.Packets
{
	public class ExtinctTicketAddRequestPacket : AbstractRequestPacket, IPacket
	{
		public int PurchaseTicketCount;

		public ExtinctTicketAddRequestPacket(int purchaseTicketCount)
		{
			PurchaseTicketCount = purchaseTicketCount;
		}

		public ExtinctTicketAddRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.ExtinctTicketAddRequest; }
		}
	}
}
