/*
 * Request for the current mission status; it has no fields.
 */
namespace ServerLibrary.Packets
{
	public class MissionStatusUpdateRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.MissionStatusUpdateRequest; }
		}
	}
}
