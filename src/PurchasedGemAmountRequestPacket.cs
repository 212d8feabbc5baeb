/*
 * Request with no fields beyond its base class; its ID alone selects this query.
 */
using ServerLibrary;
using ServerLibrary.Packets;

public class PurchasedGemAmountRequestPacket : AbstractRequestPacket, IPacket
{
	public PacketID ID
	{
		get { return PacketID.PurchasedGemAmountRequestPacket; }
	}
}
