/*
 * Request with no fields, identified only by PacketID.ExplorationInfoRequest.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationInfoRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ExplorationInfoRequest; }
		}
	}
}
