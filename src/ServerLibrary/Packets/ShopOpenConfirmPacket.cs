/*
 * Reply to opening the shop, with the active shop events and the current mileage point total and
 * reward step.
 */
namespace ServerLibrary.Packets
{
	public class ShopOpenConfirmPacket : IPacket
	{
		public ShopEventInfo[] ShopEventInfos;
		public int MileagePoint;
		public int MileageRewardStep;

		public PacketID ID
		{
			get { return PacketID.ShopOpenConfirm; }
		}
	}
}
