/*
 * Requests that the shop be opened. It has no fields.
 */
namespace ServerLibrary.Packets
{
	public class ShopOpenRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ShopOpenRequest; }
		}
	}
}
