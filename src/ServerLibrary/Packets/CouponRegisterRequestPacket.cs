/*
 * Request carrying one CouponCode string to register.
 */
namespace ServerLibrary.Packets
{
	public class CouponRegisterRequestPacket : AbstractRequestPacket, IPacket
	{
		public string CouponCode;

		public PacketID ID
		{
			get { return PacketID.CouponRegisterRequest; }
		}
	}
}
