/*
 * Request to claim the mileage reward; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MileageRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MileageRewardRequest; }
		}
	}
}
