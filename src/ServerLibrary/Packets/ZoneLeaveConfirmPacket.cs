/*
 * Reply to leaving a zone: a success flag and that zone's ID.
 */
namespace ServerLibrary.Packets
{
	public class ZoneLeaveConfirmPacket : IPacket
	{
		public bool Success;
		public int ZoneID;

		public PacketID ID
		{
			get { return PacketID.ZoneLeaveConfirm; }
		}
	}
}
