/*
 * Request with no fields, identified only by PacketID.DispatchInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class DispatchInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.DispatchInfoRequest; }
		}
	}
}
