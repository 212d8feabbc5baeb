/*
 * Request with no fields, identified only by PacketID.FreeForAllInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class FreeForAllInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.FreeForAllInfoRequest; }
		}
	}
}
