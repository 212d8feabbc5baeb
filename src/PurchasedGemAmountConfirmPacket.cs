/*
 * Server reply carrying a Gem amount, tagged with its own packet id.
 */
using ServerLibrary;
using ServerLibrary.Packets;

public class PurchasedGemAmountConfirmPacket : IPacket
{
	public Gem Gem;

	public PacketID ID
	{
		get { return PacketID.PurchasedGemAmountConfirmPacket; }
	}
}
