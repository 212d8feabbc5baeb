/*
 * Tells that the user with this NetID left.
 */
namespace ServerLibrary.Packets
{
	public class VillageUserLeavePacket : IPacket
	{
		public NetID NetID;

		public PacketID ID
		{
			get { return PacketID.VillageUserLeave; }
		}
	}
}
